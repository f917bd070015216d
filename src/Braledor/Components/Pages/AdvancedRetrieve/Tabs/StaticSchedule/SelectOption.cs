/*
 * Renders the hardware set schedule choice as two single-select rows, false for creating a new
 * schedule and true for updating the one already in the model. The selected row is the one whose
 * value equals the config's StaticSchedule.UpdatePreviouslyCreated, and a click writes that row's
 * value there, so the choice lives in the shared config and travels with saved preferences.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Braledor.Services.AdvancedRetrieve;
using Braledor.UIKit.Components;
using Braledor.UIKit.Organisms;

namespace Braledor.Components.Pages.AdvancedRetrieve.Tabs.StaticSchedule;

/// <summary>
/// The choice between a new hardware set schedule and the existing one; the tab's style block
/// styles .option-list and .option-item.
/// </summary>
public class SelectOption : ComponentBase
{
    [Inject] private AdvancedRetrieveStateService StateService { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BodyHeader>(0);
        builder.AddComponentParameter(1, "Title", "Hardware Set Schedule");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(header =>
            header.AddMarkupContent(3, "\r\n    A hardware set schedule was created in this model before. Create a new one, or update it.\r\n")));
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "option-list");
        // Each option reuses sequences 6 to 15, so the diff pairs the two rows by position.
        foreach (var update in new[] { false, true })
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "option-item");
            builder.OpenComponent<ListItem<bool>>(8);
            builder.AddComponentParameter(9, "Item", update);
            // The update row names the existing schedule from StaticScheduleName, which stays
            // empty until CheckSchedulesExistAsync fills it, showing Update "" until then.
            builder.AddComponentParameter(10, "GetLabelAsync", (Func<bool, Task<string>>)(value => Task.FromResult(value
                ? $"Update \"{StateService.StaticScheduleName}\""
                : "Create a new hardware set schedule")));
            builder.AddComponentParameter(11, "SelectionMode", SelectionMode.Single);
            // As the flag can only equal false or true, exactly one of the two rows is selected at
            // any time.
            builder.AddComponentParameter(12, "IsSelected", StateService.CurrentConfig.StaticSchedule.UpdatePreviouslyCreated == update);
            builder.AddComponentParameter(13, "IsSelectable", true);
            builder.AddComponentParameter(14, "ItemHeight", 32);
            // Each foreach iteration has its own update variable, so the first row's click stores
            // false and the second's stores true.
            builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create(this, () => StateService.CurrentConfig.StaticSchedule.UpdatePreviouslyCreated = update));
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
