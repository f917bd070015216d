/*
 * Renders the form for a new hardware set schedule: a header with an info icon, an info popup, and
 * two text fields bound to the shared config's StaticSchedule section. Edits go through the
 * ValueChanged callbacks straight into that section, which the wizard's step count and the other
 * tabs read, so the component keeps no copy of the names. Its only local state is whether the
 * popup is open, and SetInfoPopup keeps that and the title bar in step.
 */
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

    /// <summary>
    /// Read on every render, so the popup opens or closes only through SetInfoPopup followed by a
    /// rerender, which the EventCallbacks created with this component as receiver trigger on their
    /// own.
    /// </summary>
    private bool showInfoPopup;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Read once per render; the setters below write into this same section object of
        // CurrentConfig, so a typed value is seen at once by anything reading the config.
        var config = StateService.CurrentConfig.StaticSchedule;

        builder.OpenComponent<BodyHeader>(0);
        builder.AddComponentParameter(1, "Title", "Hardware Set Schedule");
        builder.AddAttribute(2, "Icons", (RenderFragment)(icons =>
        {
            icons.OpenElement(3, "div");
            icons.AddAttribute(4, "class", "static-schedule-info");
            icons.AddAttribute(5, "role", "button");
            // The div carrying the info icon acts as the button: a click opens the popup and dims
            // the title bar.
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
        // The popup's Close button is the only path back to hidden, and it undims the title bar
        // with it.
        builder.AddComponentParameter(13, "OnButtonClick", EventCallback.Factory.Create(this, () => SetInfoPopup(false)));
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(15, "<div>\r\n        The schedule lists each hardware set retrieved from Braledor, keyed by the parameter named here.\r\n    </div>")));
        builder.CloseComponent();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "static-schedule-setup");
        // Typing "Door Hardware" here sets config.ScheduleName to "Door Hardware"; the next render
        // passes it back as Value.
        AddTextField(builder, 18, "Schedule Name", config.ScheduleName, value => config.ScheduleName = value, "Enter a schedule name.");
        AddTextField(builder, 19, "Parameter Name", config.ParameterName, value => config.ParameterName = value, "Enter a parameter name.");
        builder.CloseElement();
    }

    /// <summary>
    /// A region per field, so both fields reuse sequences 0 to 4.
    /// </summary>
    private void AddTextField(RenderTreeBuilder builder, int sequence, string label, string value, Action<string> setValue, string missingMessage)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TextField>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Value", value);
        builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        // The message shows only when the section has been interacted with and the value is null,
        // empty or whitespace: "   " with Interacted true gives "Enter a schedule name.", while
        // before any interaction the error is null and nothing is marked.
        builder.AddComponentParameter(4, "ErrorMessage", StateService.StaticScheduleInteracted && string.IsNullOrWhiteSpace(value) ? missingMessage : null);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The title bar follows the popup, as on the Single Retrieve step.
    /// </summary>
    private void SetInfoPopup(bool show)
    {
        showInfoPopup = show;
        BraledorUiService.UpdateTitleBar(show);
    }
}
