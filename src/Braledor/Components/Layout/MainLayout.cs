/*
 * Draws the app's outer frame: a thin top border, an optional loading bar, and the routed page
 * body below them. The layout subscribes to the shared retrieve state service when it is
 * initialized, re-renders whenever that service raises StateChanged, and reads the service's
 * IsBusy flag while rendering to decide whether the bar appears. Dispose removes the subscription
 * again, so the service, registered as a singleton, stops calling back into a layout that is gone.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Braledor.UIKit;
using Braledor.UIKit.Components;
using Braledor.Services.AdvancedRetrieve;

namespace Braledor.Components.Layout;

public class MainLayout : LayoutComponentBase, IDisposable
{
    [Inject]
    private AdvancedRetrieveStateService? AdvancedRetrieveStateService { get; set; }

    /// <summary>
    /// False when the service was not injected or IsBusy is not true; comparing with true turns the
    /// nullable result into a plain bool.
    /// </summary>
    private bool IsAdvancedRetrieveLoading => AdvancedRetrieveStateService?.IsBusy == true;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "layout-root");
        __builder.AddAttribute(2, "b-d1j96fq2im");
        __builder.AddMarkupContent(3, "<div class=\"border-top\" b-d1j96fq2im></div>");

        // The sequence numbers in this branch stay the same whether or not it runs, so the
        // renderer can still match the body element across renders when the busy state flips.
        if (IsAdvancedRetrieveLoading)
        {
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "progress-bar-loading");
            __builder.AddAttribute(6, "b-d1j96fq2im");
            __builder.OpenComponent<Braledor.UIKit.Components.ProgressBar>(7);
            // Percent is passed as null rather than a number, so the bar is given no completion
            // amount.
            __builder.AddComponentParameter(8, "Percent", (double?)null);
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        __builder.OpenElement(9, "div");
        __builder.AddAttribute(10, "class", "body-container");
        __builder.AddAttribute(11, "b-d1j96fq2im");
        __builder.AddContent(12, Body);
        __builder.CloseElement();

        __builder.CloseElement();

        __builder.AddMarkupContent(13, "\r\n\r\n\r\n");
        // The loading bar is absolutely placed 1px below the top of the relatively positioned
        // root, so it lies over the body just under the border instead of pushing the body down.
        // The body fills the viewport height minus that 1px border.
        __builder.AddMarkupContent(14,
            "<style b-d1j96fq2im>\r\n" +
            "    .layout-root {\r\n" +
            "        position: relative;\r\n" +
            "        width: 100%;\r\n" +
            "    }\r\n" +
            "    .border-top {\r\n" +
            "        background-color: var(--Borders-border-secondary, #D4D4D4);\r\n" +
            "        height: 1px;\r\n" +
            "        width: 100%;\r\n" +
            "    }\r\n" +
            "    .progress-bar-loading {\r\n" +
            "        position: absolute;\r\n" +
            "        top: 1px; /* directly below the border-top */\r\n" +
            "        height: 4px;\r\n" +
            "        left: 0;\r\n" +
            "        width: 100%;\r\n" +
            "        z-index: 10;\r\n" +
            "        pointer-events: none; /* allows clicks to pass through if needed */\r\n" +
            "        background-color: var(--Borders-border-secondary, #D4D4D4);\r\n" +
            "    }\r\n" +
            "    .body-container {\r\n" +
            "        height: calc(100vh - 1px);\r\n" +
            "        display: flex;\r\n" +
            "        flex-direction: column;\r\n" +
            "        align-items: flex-start;\r\n" +
            "    }\r\n" +
            "</style>");
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        if (AdvancedRetrieveStateService != null)
        {
            AdvancedRetrieveStateService.StateChanged += OnAdvancedRetrieveStateChanged;
        }
    }

    private void OnAdvancedRetrieveStateChanged(object? sender, EventArgs e)
    {
        // The event may be raised off the renderer's thread, so the re-render goes through
        // InvokeAsync; the returned task is discarded.
        _ = InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        if (AdvancedRetrieveStateService != null)
        {
            AdvancedRetrieveStateService.StateChanged -= OnAdvancedRetrieveStateChanged;
        }
    }
}
