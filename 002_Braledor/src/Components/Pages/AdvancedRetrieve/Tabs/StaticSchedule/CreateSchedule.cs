using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Braledor.Services;
using Braledor.Services.AdvancedRetrieve;
using Braledor.UIKit.Components;
using Braledor.UIKit.Molecules;
using Braledor.UIKit.Organisms;
using Braledor.UIKit.Tokens.Icons;

namespace Braledor.Components.Pages.AdvancedRetrieve.Tabs.StaticSchedule;

/// <summary>
/// The new hardware set schedule's name and the parameter that holds its set numbers. Blank
/// fields are marked once the step has been left, as the tab then counts them.
/// </summary>
public class CreateSchedule : ComponentBase
{
    [Inject] private AdvancedRetrieveStateService StateService { get; set; } = default!;
    [Inject] private BraledorUiService BraledorUiService { get; set; } = default!;

    private bool showInfoPopup;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var config = StateService.CurrentConfig.StaticSchedule;

        builder.OpenComponent<BodyHeader>(0);
        builder.AddComponentParameter(1, "Title", "Hardware Set Schedule");
        builder.AddAttribute(2, "Icons", (RenderFragment)(icons =>
        {
            icons.OpenElement(3, "div");
            icons.AddAttribute(4, "class", "static-schedule-info");
            icons.AddAttribute(5, "role", "button");
            icons.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetInfoPopup(true)));
            icons.OpenComponent<Info>(7);
            icons.CloseComponent();
            icons.CloseElement();
        }));
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(9, "\r\n    Name the hardware set schedule to create and the parameter that holds its set numbers.\r\n")));
        builder.CloseComponent();

        builder.OpenComponent<PopUp>(10);
        builder.AddComponentParameter(11, "Show", showInfoPopup);
        builder.AddComponentParameter(12, "ButtonText", "Close");
        builder.AddComponentParameter(13, "OnButtonClick", EventCallback.Factory.Create(this, () => SetInfoPopup(false)));
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(15, "<div>\r\n        The schedule lists each hardware set retrieved from Braledor, keyed by the parameter named here.\r\n    </div>")));
        builder.CloseComponent();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "static-schedule-setup");
        builder.OpenComponent<TextField>(18);
        builder.AddComponentParameter(19, "Label", "Schedule Name");
        builder.AddComponentParameter(20, "Value", config.ScheduleName);
        builder.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => config.ScheduleName = value));
        builder.AddComponentParameter(22, "ErrorMessage", Missing(config.ScheduleName, "Enter a schedule name."));
        builder.CloseComponent();
        builder.OpenComponent<TextField>(23);
        builder.AddComponentParameter(24, "Label", "Parameter Name");
        builder.AddComponentParameter(25, "Value", config.ParameterName);
        builder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => config.ParameterName = value));
        builder.AddComponentParameter(27, "ErrorMessage", Missing(config.ParameterName, "Enter a parameter name."));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private string? Missing(string value, string message) =>
        StateService.StaticScheduleInteracted && string.IsNullOrWhiteSpace(value) ? message : null;

    /// <summary>
    /// The title bar follows the popup, as on the Single Retrieve step.
    /// </summary>
    private void SetInfoPopup(bool show)
    {
        showInfoPopup = show;
        BraledorUiService.UpdateTitleBar(show);
    }
}
