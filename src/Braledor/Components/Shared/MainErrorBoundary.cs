/*
 * Catches exceptions from the content it wraps and replaces that content with an error view. It
 * renders one of three states: the error with its message, stack trace and a Hide button; the
 * error collapsed behind a Show Error button; or the normal child content while no exception is
 * held.
 */
using Microsoft.AspNetCore.Components.Web;

namespace Braledor.Components.Shared;

public class MainErrorBoundary : ErrorBoundary
{
    /// <summary>
    /// Starts as true so the first caught exception is shown at once; the buttons only flip this
    /// flag and never clear the exception.
    /// </summary>
    private bool showError = true;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (showError && CurrentException is not null)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "m-16 custom-error-ui");

            __builder.OpenElement(2, "h1");
            __builder.AddContent(3, CurrentException.Message);
            __builder.CloseElement();

            __builder.AddMarkupContent(4, "\r\n        ");
            __builder.OpenElement(5, "pre");
            __builder.AddContent(6, CurrentException.StackTrace);
            __builder.CloseElement();

            __builder.AddMarkupContent(7, "\r\n        ");
            __builder.OpenElement(8, "button");
            // Creating the callback with this as its receiver makes the boundary re-render after
            // the click, which swaps between the two error views.
            __builder.AddAttribute(9, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => showError = false));
            __builder.AddContent(10, "Hide");
            __builder.CloseElement();

            __builder.CloseElement();
            return;
        }

        if (CurrentException is not null)
        {
            __builder.OpenElement(11, "button");
            __builder.AddAttribute(12, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => showError = true));
            __builder.AddContent(13, "Show Error");
            __builder.CloseElement();
            return;
        }

        __builder.AddContent(14, ChildContent);
    }
}
