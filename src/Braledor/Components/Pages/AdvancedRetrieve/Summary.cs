/*
 * Blazor component that builds its render tree by hand to show a report: a header, a framed
 * results section and an inline style block. On initialization it awaits the state service's
 * retrieve call. While the isProcessing flag is true the results area shows placeholder rows. Once
 * the call returns, the results area lists counts from the service's last result. BuildResults is
 * handed to Frame as child content, so it reads the shared flag and service state each time Frame
 * renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Braledor.Services.AdvancedRetrieve;
using Braledor.UIKit.Components;
using BodyHeader = Braledor.UIKit.Organisms.BodyHeader;
using Frame = Braledor.UIKit.Organisms.Frame;
using ItemSelectionMode = Braledor.UIKit.Organisms.SelectionMode;

namespace Braledor.Components.Pages.AdvancedRetrieve;

public class Summary : ComponentBase
{
    /// <summary>
    /// Emitted as raw markup after the content. Both wrappers are flex columns with min-height 0 so
    /// the results area can shrink and scroll instead of overflowing, and table cells truncate with
    /// an ellipsis.
    /// </summary>
    private const string Styles = "<style>\r\n    .step-content {\r\n        width: 100%;\r\n        height: 100%;\r\n        flex-grow: 1;\r\n        display: flex;\r\n        flex-direction: column;\r\n        min-height: 0;\r\n        overflow-y: auto;\r\n    }\r\n\r\n    .selections {\r\n        display: flex;\r\n        flex-direction: column;\r\n        min-height: 0;\r\n        height: 100%;\r\n        flex-grow: 1;\r\n        flex-shrink: 1;\r\n        margin: 8px 16px 16px 16px;\r\n    }\r\n\r\n    .info-table tr {\r\n        height: 24px;\r\n    }\r\n\r\n    .info-table th {\r\n        text-align: left;\r\n        align-content: start;\r\n        min-width: 48px;\r\n        max-width: 1px;\r\n        padding-right: 4px;\r\n    }\r\n\r\n    .info-table td {\r\n        margin-left: 8px;\r\n        text-align: left;\r\n        align-content: start;\r\n        text-overflow: ellipsis;\r\n        overflow: hidden;\r\n        white-space: nowrap;\r\n    }\r\n</style>";

    /// <summary>
    /// Starts true so any render that happens before RetrieveAsync completes shows placeholders
    /// rather than reading a result that does not exist yet.
    /// </summary>
    private bool isProcessing = true;

    [Inject]
    private AdvancedRetrieveStateService StateService { get; set; }

    protected override async Task OnInitializedAsync()
    {
        isProcessing = true;
        await StateService.RetrieveAsync();
        isProcessing = false;

        // Requests another render so the Frame's child content rebuilds with the flag cleared.
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BodyHeader>(0);
        builder.AddComponentParameter(1, "Title", "Report");
        // The lambda writes into the same render tree, so its sequence number 3 is kept distinct
        // from the outer ones.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(header =>
            header.AddMarkupContent(3, "\r\n    The following information has been retrieved from Braledor.\r\n")));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n\r\n");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "step-content");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "selections");
        builder.OpenComponent<Frame>(9);
        builder.AddComponentParameter(10, "Header", "Results");
        // Frame invokes this delegate during its own render, which is why BuildResults can restart
        // its sequence numbers at 0.
        builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildResults);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(12, "\r\n\r\n\r\n");
        builder.AddMarkupContent(13, Styles);
    }

    private void BuildResults(RenderTreeBuilder builder)
    {
        // Shows one 200px-wide placeholder, then eight full-width ones. AddPlaceholder uses
        // sequence, sequence+1 and sequence+2, so starting at 2 and 5 keeps the ranges 2–4 and 5–7
        // apart. The loop repeats 5, which is the usual pattern for items emitted in a loop.
        if (isProcessing)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "width: 200px");
            AddPlaceholder(builder, 2);
            builder.CloseElement();

            for (var i = 0; i < 8; i++)
            {
                AddPlaceholder(builder, 5);
            }

            return;
        }

        // May be null. Each result?.X below then yields null, and that row's value cell renders
        // empty.
        var result = StateService.LastRetrieveResult;

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "info-table mt-4 body3 user-select-none");
        builder.OpenElement(12, "table");

        builder.OpenElement(13, "tr");
        builder.OpenElement(14, "th");
        builder.AddAttribute(15, "colspan", "2");
        builder.AddContent(16, StateService.CurrentConfig.BraledorProjectName);
        builder.CloseElement();
        builder.CloseElement();

        AddResultRow(builder, 20, result?.HardwareSetsRetrieved, "Number of Hardware Sets retrieved");
        AddResultRow(builder, 21, result?.ElectrifiedHardwareSets, "Number of Electrified Hardware Sets");
        AddResultRow(builder, 22, result?.OpeningsUpdated, "Number of openings updated");
        AddResultRow(builder, 23, result?.HardwareSetSchedulesCreated, "Hardware Set Schedules created");
        AddResultRow(builder, 24, result?.HardwareSetSchedulesUpdated, "Hardware Set Schedules updated");
        AddResultRow(builder, 25, result?.MultiRetrieveSchedulesCreated, "Door Schedules created");
        AddResultRow(builder, 26, result?.MultiRetrieveSchedulesUpdated, "Door Schedules updated");
        // When result is null the whole chain short-circuits to null. Otherwise the count of the
        // Failures collection is shown.
        AddResultRow(builder, 27, result?.Failures.Count, "Failures");

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Callers must leave room for three sequence numbers: the component plus two parameters.
    /// </summary>
    private static void AddPlaceholder(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenComponent<ListItemPlaceholder>(sequence);
        builder.AddComponentParameter(sequence + 1, "ItemHeight", "24px");
        builder.AddComponentParameter(sequence + 2, "SelectionMode", ItemSelectionMode.None);
        builder.CloseComponent();
    }

    /// <summary>
    /// The region gives each row its own sequence space, so the inner numbers 0–4 can repeat across
    /// rows 20–27. The value is taken as object so nullable counts render as text, or as nothing
    /// when null.
    /// </summary>
    private static void AddResultRow(RenderTreeBuilder builder, int sequence, object value, string label)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "tr");
        builder.OpenElement(1, "th");
        builder.AddContent(2, value);
        builder.CloseElement();
        builder.OpenElement(3, "td");
        builder.AddContent(4, label);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
