/*
 * Renders a single-retrieve tab in Blazor by building its render tree by hand, letting the user
 * choose one parameter and storing that choice in the shared AdvancedRetrieveStateService. On
 * initialization it checks whether the Braledor parameter exists, loads parameters for the current
 * scope, and then sets the config's error count from whether a parameter is selected. A dropdown
 * switches between a flat virtualized list (Door Category) and per-schedule groups split into
 * visible and not-visible sub-accordions (Schedules), and every switch reloads. Clicking a row
 * writes the choice to state, updates the error count and notifies other listeners. The info and
 * help icons open popups that also toggle the title bar.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Braledor.Services;
using Braledor.Services.AdvancedRetrieve;
using Braledor.Services.AdvancedRetrieve.DTOs;
using Braledor.UIKit.Components;
using Braledor.UIKit.Organisms;
using Braledor.UIKit.Tokens.Icons;
using Frame = Braledor.UIKit.Organisms.Frame;
using SelectionMode = Braledor.UIKit.Organisms.SelectionMode;

namespace Braledor.Components.Pages.AdvancedRetrieve.Tabs;

/// <summary>
/// All markup is written through RenderTreeBuilder calls, so each sequence number must stay fixed
/// for its position in the code for Blazor's diffing to match frames between renders.
/// </summary>
public class DataSingleRetrieveTab : ComponentBase
{
    /// <summary>
    /// Holds CurrentConfig.SingleRetrieveData, which carries the selected parameter and its
    /// ErrorCount; rendering reads CurrentConfig directly, while UpdateSelectedParameterErrorState
    /// checks it for null first.
    /// </summary>
    [Inject] private AdvancedRetrieveStateService StateService { get; set; }
    [Inject] private BraledorUiService BraledorUiService { get; set; }

    private bool showInfoPopup = false;
    private bool showHelpPopup = false;
    /// <summary>
    /// False selects the Schedules scope, so the first load fetches grouped parameters rather than
    /// the flat list.
    /// </summary>
    private bool showAllParameters = false;
    /// <summary>
    /// Kept false while a load is in flight, and left false when a stale load is dropped, so
    /// RenderAvailableParameters shows placeholders until the current scope's data arrives.
    /// </summary>
    private bool ParametersLoaded { get; set; } = false;
    /// <summary>
    /// After a completed load, only the list for the active scope is set and the other one is null.
    /// </summary>
    private List<RevitParameter> AllParameters { get; set; }
    private List<RevitParameterGroup> GroupedParameters { get; set; }

    /// <summary>
    /// Drives the create icon: when true it gets the "disabled" class and the click handler returns
    /// at once.
    /// </summary>
    private bool braledorParameterExists = false;
    /// <summary>
    /// Set for the duration of a create request so repeated clicks during the await are ignored.
    /// </summary>
    private bool isCreatingBraledorParameter = false;

    /// <summary>
    /// Emitted as raw markup at the end of BuildRenderTree, so these rules sit inside the
    /// component's own output.
    /// </summary>
    private const string StyleMarkup =
        "<style>\r\n    .available-parameters {\r\n        display: flex;\r\n        flex-direction: column;\r\n        min-height: 0;\r\n        height: 100%;\r\n        flex-grow: 1;\r\n        flex-shrink: 1;\r\n        margin: 4px 16px 16px 16px;\r\n    }\r\n\r\n" +
        "    .data-single-info, .data-single-help, .create-parameter {\r\n        cursor: pointer;\r\n    }\r\n\r\n" +
        "    .info-table th {\r\n        text-align: left;\r\n        align-content: start;\r\n        min-width: 112px;\r\n    }\r\n\r\n" +
        "    .accordion-inside-list {\r\n        display: flex;\r\n        flex-direction: column;\r\n        gap: 8px;\r\n        margin-top: -4px;\r\n        margin-left: 18px;\r\n        flex-shrink: 0;\r\n    }\r\n\r\n" +
        "    .current-parameter-name {\r\n        border-radius: 4px;\r\n        background: var(--Grayscale-200, #E5E5E5);\r\n        padding: 6px 12px;\r\n        min-height: 32px;\r\n        max-width: 346px;\r\n        align-items: center;\r\n        overflow: hidden;\r\n        color: var(--Text-text-link, #2563EB);\r\n        text-overflow: ellipsis;\r\n    }\r\n\r\n" +
        "    .parameter-scope-dropdown {\r\n        max-width: 346px;\r\n        min-width: 346px;\r\n    }\r\n\r\n" +
        "    .above-parameters-list {\r\n        display: flex;\r\n        flex-direction: row;\r\n        align-items: flex-start;\r\n        gap: 10px;\r\n        align-self: stretch;\r\n    }\r\n\r\n" +
        "    .parameter-icons {\r\n        flex-grow: 1;\r\n        display: flex;\r\n        justify-content: flex-end;\r\n        align-items: flex-end;\r\n        gap: 10px;\r\n        align-self: stretch;\r\n    }\r\n\r\n" +
        "    .disabled {\r\n        cursor: not-allowed;\r\n        color: var(--Grayscale-400, #A1A1AA);\r\n    }\r\n</style>";

    /// <summary>
    /// Fixed table shown in the info popup, listing the settings applied to the chosen parameter.
    /// </summary>
    private const string InfoTableMarkup =
        "<div class=\"info-table mt-16 user-select-none\"><table><tr><th>Category</th>\r\n                <td>Doors</td></tr>\r\n" +
        "            <tr><th>Parameter Type</th>\r\n                <td>Text</td></tr>\r\n" +
        "            <tr><th>Parameter Group</th>\r\n                <td>[Any]</td></tr>\r\n" +
        "            <tr><th>Instance/Type</th>\r\n                <td>Instance</td></tr>\r\n" +
        "            <tr><th>Group Values</th>\r\n                <td>Values can vary by group instance</td></tr></table></div>";

    /// <summary>
    /// Shared placeholder for every Virtualize list here; it ignores the context and draws a
    /// single-selection row 24px high to match the lists' ItemSize of 24.
    /// </summary>
    private static readonly RenderFragment<PlaceholderContext> ParameterPlaceholder = context => placeholder =>
    {
        placeholder.OpenComponent<ListItemPlaceholder>(0);
        placeholder.AddComponentParameter(1, "SelectionMode", SelectionMode.Single);
        placeholder.AddComponentParameter(2, "ItemHeight", "24px");
        placeholder.CloseComponent();
    };

    /// <summary>
    /// Draws, in order, the header with info and help icons, the two popups, the current parameter
    /// name, the scope dropdown with the create icon, the available-parameters frame, and finally
    /// the style block.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BodyHeader>(0);
        builder.AddComponentParameter(1, "Title", "Single Retrieve");
        // Both icons are divs given tabindex 0 and role button so they can be focused and used
        // from the keyboard as well as clicked.
        builder.AddAttribute(2, "Icons", (RenderFragment)(icons =>
        {
            icons.OpenElement(3, "div");
            icons.AddAttribute(4, "class", "data-single-info");
            icons.AddAttribute(5, "tabindex", "0");
            icons.AddAttribute(6, "aria-label", "Show info");
            icons.AddAttribute(7, "role", "button");
            icons.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowInfoPopup));
            // Enter and Space open the same popup as a click does; any other key is ignored by
            // OnIconKeyDown.
            icons.AddAttribute(9, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => OnIconKeyDown(e, ShowInfoPopup)));
            icons.OpenComponent<Info>(10);
            icons.CloseComponent();
            icons.CloseElement();
            icons.AddMarkupContent(11, "\r\n        ");
            icons.OpenElement(12, "div");
            icons.AddAttribute(13, "class", "data-single-help");
            icons.AddAttribute(14, "tabindex", "0");
            icons.AddAttribute(15, "aria-label", "Show help");
            icons.AddAttribute(16, "role", "button");
            icons.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowHelpPopup));
            icons.AddAttribute(18, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => OnIconKeyDown(e, ShowHelpPopup)));
            icons.OpenComponent<Help>(19);
            icons.CloseComponent();
            icons.CloseElement();
        }));
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(21, "\r\n        The parameter selected will be used to populate the Door Hardware Set number value only.\r\n    ")));
        builder.CloseComponent();
        builder.AddMarkupContent(22, "\r\n\r\n");

        builder.OpenComponent<PopUp>(23);
        // Visibility follows the field; the Close button calls HideInfoPopup, which clears the
        // field and restores the title bar together.
        builder.AddComponentParameter(24, "Show", showInfoPopup);
        builder.AddComponentParameter(25, "ButtonText", "Close");
        builder.AddComponentParameter(26, "OnButtonClick", EventCallback.Factory.Create(this, HideInfoPopup));
        builder.AddAttribute(27, "ChildContent", (RenderFragment)(content =>
        {
            content.AddMarkupContent(28, "<div class=\"user-select-none\">\r\n        The settings below will be automatically applied to the parameter selected:\r\n    </div>\r\n    ");
            content.AddMarkupContent(29, InfoTableMarkup);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(30, "\r\n");

        builder.OpenComponent<PopUp>(31);
        // Same pattern as the info popup, bound to showHelpPopup and closed through HideHelpPopup.
        builder.AddComponentParameter(32, "Show", showHelpPopup);
        builder.AddComponentParameter(33, "ButtonText", "Close");
        builder.AddComponentParameter(34, "OnButtonClick", EventCallback.Factory.Create(this, HideHelpPopup));
        builder.AddAttribute(35, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(36, "<div>\r\n        The parameter you select will be used to populate the Door Hardware Set number value in your schedule.\r\n    </div>")));
        builder.CloseComponent();
        builder.AddMarkupContent(37, "\r\n\r\n");

        builder.AddMarkupContent(38, "<div class=\"h3 ml-16 mr-16\">\r\n    Current Retrieval Parameter\r\n</div>\r\n");
        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "current-parameter-name mt-4 ml-16 mr-16 body1");
        // Read again on every render, so the StateHasChanged in SelectParameter refreshes the
        // name; with no selection the fallback text is shown.
        builder.AddContent(41, StateService.CurrentConfig.SingleRetrieveData.SelectedParameter?.Name ?? "Parameter not yet defined");
        builder.CloseElement();
        builder.AddMarkupContent(42, "\r\n");

        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "above-parameters-list mt-8 ml-16 mr-16");
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "parameter-scope-dropdown");
        builder.OpenComponent<Dropdown<bool>>(47);
        // The dropdown's items are the two scope values; the label selector below maps true to
        // "Door Category" and false to "Schedules".
        builder.AddComponentParameter(48, "Items", new List<bool> { true, false });
        builder.AddComponentParameter(49, "SelectedItem", showAllParameters);
        // Changing the scope goes through OnShowAllParametersChanged, which updates the field and
        // reloads the list.
        builder.AddComponentParameter(50, "SelectedItemChanged", EventCallback.Factory.Create<bool>(this, OnShowAllParametersChanged));
        builder.AddComponentParameter(51, "ItemLabelSelector", (Func<bool, string>)(value => value ? "Door Category" : "Schedules"));
        builder.AddComponentParameter(52, "MaxVisibleItems", 3);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(53, "\r\n    ");
        builder.OpenElement(54, "div");
        builder.AddAttribute(55, "class", "parameter-icons");
        builder.OpenElement(56, "div");
        // Concatenation gives "create-parameter disabled" when the parameter exists and
        // "create-parameter " otherwise.
        builder.AddAttribute(57, "class", "create-parameter " + (braledorParameterExists ? "disabled" : ""));
        // The handler stays attached even when disabled, so OnCreateBraledorParameterClicked has
        // its own guard to return early.
        builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCreateBraledorParameterClicked));
        builder.AddAttribute(59, "disabled", braledorParameterExists);
        builder.AddAttribute(60, "title", braledorParameterExists ? "Braledor parameter already exists" : "Create Braledor parameter");
        builder.OpenComponent<Plus>(61);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(62, "\r\n\r\n");

        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "available-parameters");
        builder.OpenComponent<Frame>(65);
        builder.AddComponentParameter(66, "Header", "Available Parameters");
        // The list body is delegated to RenderAvailableParameters, which Frame renders as its
        // child content.
        builder.AddAttribute(67, "ChildContent", (RenderFragment)RenderAvailableParameters);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(177, "\r\n\r\n\r\n");
        builder.AddMarkupContent(178, StyleMarkup);
    }

    /// <summary>
    /// Chooses between three outputs: four accordion placeholders while loading, a flat virtualized
    /// list in the Door Category scope, or one accordion per schedule group, with an empty message
    /// when there are no groups.
    /// </summary>
    private void RenderAvailableParameters(RenderTreeBuilder frame)
    {
        // Checked first, so neither list is read while a load is pending and both may still be
        // null.
        if (!ParametersLoaded)
        {
            frame.OpenComponent<AccordionItemPlaceholder>(166);
            frame.AddComponentParameter(167, "SelectionMode", SelectionMode.None);
            frame.CloseComponent();
            frame.AddMarkupContent(168, "\r\n            ");
            frame.OpenComponent<AccordionItemPlaceholder>(169);
            frame.AddComponentParameter(170, "SelectionMode", SelectionMode.None);
            frame.CloseComponent();
            frame.AddMarkupContent(171, "\r\n            ");
            frame.OpenComponent<AccordionItemPlaceholder>(172);
            frame.AddComponentParameter(173, "SelectionMode", SelectionMode.None);
            frame.CloseComponent();
            frame.AddMarkupContent(174, "\r\n            ");
            frame.OpenComponent<AccordionItemPlaceholder>(175);
            frame.AddComponentParameter(176, "SelectionMode", SelectionMode.None);
            frame.CloseComponent();
            return;
        }

        // The flat list uses ParameterItem(false), so its rows show no parameter type; ItemSize 24
        // matches the 24-pixel rows that ParameterItem sets.
        if (showAllParameters)
        {
            frame.OpenComponent<Virtualize<RevitParameter>>(68);
            frame.AddComponentParameter(69, "Items", AllParameters);
            frame.AddComponentParameter(70, "ItemSize", 24f);
            frame.AddAttribute(71, "ItemContent", ParameterItem(false));
            frame.AddAttribute(80, "EmptyContent", (RenderFragment)(empty =>
            {
                empty.OpenComponent<EmptyContent<string>>(81);
                empty.AddComponentParameter(82, "EmptyMessage", "No parameters found");
                empty.CloseComponent();
            }));
            frame.AddAttribute(83, "Placeholder", ParameterPlaceholder);
            frame.CloseComponent();
            return;
        }

        // Null and empty are handled the same way, with a single "No parameters found" message
        // instead of accordions.
        if (GroupedParameters == null || GroupedParameters.Count == 0)
        {
            frame.OpenComponent<EmptyContent<string>>(164);
            frame.AddComponentParameter(165, "EmptyMessage", "No parameters found");
            frame.CloseComponent();
            return;
        }

        // The lambdas below capture the loop variable; C# foreach gives each iteration its own
        // variable, so each accordion reads its own group.
        foreach (var group in GroupedParameters)
        {
            frame.OpenComponent<AccordionItem<RevitParameterGroup>>(87);
            frame.AddComponentParameter(88, "Item", group);
            frame.AddComponentParameter(89, "GetHeaderAsync", (Func<RevitParameterGroup, Task<string>>)(g => Task.FromResult(g.GroupName)));
            frame.AddComponentParameter(90, "GetSubtitleAsync", (Func<RevitParameterGroup, Task<string>>)(g =>
                Task.FromResult($"Visible: {g.VisibleParameters?.Count ?? 0}, Not visible: {g.NotVisibleParameters?.Count ?? 0}")));
            frame.AddComponentParameter(91, "SelectionMode", SelectionMode.None);
            frame.AddComponentParameter(92, "IsSelectable", false);
            frame.AddComponentParameter(93, "IsExpanded", group.IsExpanded);
            // The expanded flag is written back onto the group object, so it survives re-renders
            // until a reload replaces GroupedParameters with new objects.
            frame.AddComponentParameter(94, "IsExpandedChanged", EventCallback.Factory.Create<bool>(this, expanded => group.IsExpanded = expanded));
            frame.AddComponentParameter(95, "GetDisabledAsync", (Func<RevitParameterGroup, Task<bool>>)(g =>
                Task.FromResult((g.VisibleParameters?.Count ?? 0) + (g.NotVisibleParameters?.Count ?? 0) == 0)));
            frame.AddAttribute(96, "ItemTemplate", (RenderFragment<RevitParameterGroup>)(item => groupContent =>
            {
                groupContent.OpenElement(97, "div");
                groupContent.AddAttribute(98, "class", "ml-16");

                // The visible sub-accordion is rendered only when the group has at least one
                // visible parameter.
                if (group.VisibleParameters?.Any() ?? false)
                {
                    groupContent.OpenComponent<AccordionItem<object>>(99);
                    // The sub-accordion has no item of its own; its header and subtitle lambdas
                    // ignore their argument and read the captured group.
                    groupContent.AddComponentParameter(100, "Item", null);
                    groupContent.AddComponentParameter(101, "GetHeaderAsync", (Func<object, Task<string>>)(g => Task.FromResult("Visible in Schedule")));
                    groupContent.AddComponentParameter(102, "GetSubtitleAsync", (Func<object, Task<string>>)(g => Task.FromResult($"Count: {group.VisibleParameters?.Count ?? 0}")));
                    groupContent.AddComponentParameter(103, "SelectionMode", SelectionMode.None);
                    groupContent.AddComponentParameter(104, "IsSelectable", false);
                    // Only the visible sub-accordion passes IsExpanded true; the not-visible one
                    // sets no IsExpanded value.
                    groupContent.AddComponentParameter(105, "IsExpanded", true);
                    groupContent.AddAttribute(106, "ItemTemplate", (RenderFragment<object>)(context => list =>
                    {
                        list.OpenElement(107, "div");
                        list.AddAttribute(108, "class", "accordion-inside-list");
                        list.OpenComponent<Virtualize<RevitParameter>>(109);
                        list.AddComponentParameter(110, "Items", group.VisibleParameters);
                        list.AddComponentParameter(111, "ItemSize", 24f);
                        // Grouped rows pass true, so each row shows its parameter type as help
                        // text.
                        list.AddAttribute(112, "ItemContent", ParameterItem(true));
                        list.AddAttribute(122, "EmptyContent", (RenderFragment)(empty =>
                        {
                            empty.OpenComponent<EmptyContent<string>>(123);
                            empty.AddComponentParameter(124, "EmptyMessage", "No visible parameters");
                            empty.AddComponentParameter(125, "EmptyPlaceholderNumber", 1);
                            empty.AddComponentParameter(126, "SelectionMode", SelectionMode.Single);
                            empty.AddComponentParameter(127, "ItemHeight", "24px");
                            empty.CloseComponent();
                        }));
                        list.AddAttribute(128, "Placeholder", ParameterPlaceholder);
                        list.CloseComponent();
                        list.CloseElement();
                    }));
                    groupContent.CloseComponent();
                }

                // Mirrors the visible branch for NotVisibleParameters and uses its own range of
                // sequence numbers, so the two branches never share frame positions.
                if (group.NotVisibleParameters?.Any() ?? false)
                {
                    groupContent.OpenComponent<AccordionItem<object>>(132);
                    groupContent.AddComponentParameter(133, "Item", null);
                    groupContent.AddComponentParameter(134, "GetHeaderAsync", (Func<object, Task<string>>)(g => Task.FromResult("Not Visible in Schedule")));
                    groupContent.AddComponentParameter(135, "GetSubtitleAsync", (Func<object, Task<string>>)(g => Task.FromResult($"Count: {group.NotVisibleParameters?.Count ?? 0}")));
                    groupContent.AddComponentParameter(136, "SelectionMode", SelectionMode.None);
                    groupContent.AddComponentParameter(137, "IsSelectable", false);
                    groupContent.AddAttribute(138, "ItemTemplate", (RenderFragment<object>)(context => list =>
                    {
                        list.OpenElement(139, "div");
                        list.AddAttribute(140, "class", "accordion-inside-list");
                        list.OpenComponent<Virtualize<RevitParameter>>(141);
                        list.AddComponentParameter(142, "Items", group.NotVisibleParameters);
                        list.AddComponentParameter(143, "ItemSize", 24f);
                        list.AddAttribute(144, "ItemContent", ParameterItem(true));
                        list.AddAttribute(154, "EmptyContent", (RenderFragment)(empty =>
                        {
                            empty.OpenComponent<EmptyContent<string>>(155);
                            empty.AddComponentParameter(156, "EmptyMessage", "No not visible parameters");
                            empty.AddComponentParameter(157, "EmptyPlaceholderNumber", 1);
                            empty.AddComponentParameter(158, "SelectionMode", SelectionMode.Single);
                            empty.AddComponentParameter(159, "ItemHeight", "24px");
                            empty.CloseComponent();
                        }));
                        list.AddAttribute(160, "Placeholder", ParameterPlaceholder);
                        list.CloseComponent();
                        list.CloseElement();
                    }));
                    groupContent.CloseComponent();
                }

                groupContent.CloseElement();
            }));
            frame.CloseComponent();
        }
    }

    /// <summary>
    /// Returns a template per list: for each parameter it builds a ListItem whose selection state
    /// is worked out at render time and whose click goes through SelectParameter.
    /// </summary>
    private RenderFragment<RevitParameter> ParameterItem(bool showParameterType) => parameter => row =>
    {
        row.OpenComponent<ListItem<RevitParameter>>(0);
        row.AddComponentParameter(1, "Item", parameter);
        // A null name is shown as an empty label.
        row.AddComponentParameter(2, "GetLabelAsync", (Func<RevitParameter, Task<string>>)(p => Task.FromResult(p.Name ?? string.Empty)));
        if (showParameterType)
        {
            // When showParameterType is false, sequence 3 is skipped; Blazor accepts the gap
            // because the sequence numbers still increase.
            row.AddComponentParameter(3, "GetHelpTextAsync", (Func<RevitParameter, Task<string>>)(p => Task.FromResult(p.ParameterType ?? "")));
        }
        row.AddComponentParameter(4, "SelectionMode", SelectionMode.Single);
        // Compares ids with the stored selection, so the highlight follows state even after the
        // list reloads with new parameter objects.
        row.AddComponentParameter(5, "IsSelected", IsParameterSelected(parameter.Id));
        row.AddComponentParameter(6, "IsSelectable", true);
        row.AddComponentParameter(7, "ItemHeight", 24);
        row.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create(this, () => SelectParameter(parameter)));
        row.CloseComponent();
    };

    /// <summary>
    /// Order matters: the existence check sets the create icon's state, the load fills the list,
    /// and only then is the error state set from whatever parameter the stored config already
    /// holds.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await CheckBraledorParameterExistsAsync();
        await LoadParametersAsync();
        UpdateSelectedParameterErrorState();
        StateHasChanged();
    }

    private void UpdateSelectedParameterErrorState()
    {
        var config = StateService.CurrentConfig?.SingleRetrieveData;
        // Without a config the error count is left unchanged.
        if (config == null) return;

        // Error off when we have a selected parameter, on when missing.
        config.ErrorCount = config.SelectedParameter == null ? 1 : 0;
    }

    private async Task CheckBraledorParameterExistsAsync()
    {
        // The StateHasChanged that follows re-renders the create icon as soon as the check
        // returns, before the parameter load starts.
        braledorParameterExists = await StateService.CheckBraledorParameterExistsAsync();
        StateHasChanged();
    }

    private async Task OnCreateBraledorParameterClicked()
    {
        // Refuses to start when the parameter already exists or a request is already pending.
        if (braledorParameterExists || isCreatingBraledorParameter)
            return;

        isCreatingBraledorParameter = true;
        // Setting the flag and rendering before the await means a second click during the request
        // sees it and returns.
        StateHasChanged();

        var response = await StateService.CreateBraledorParameterAsync();

        if (response.Success)
        {
            // Only a successful response with a named parameter marks it as existing and reloads
            // the list. On failure, braledorParameterExists stays false, so the user can try
            // again.
            if (!string.IsNullOrEmpty(response.CreatedParameter?.Name))
            {
                braledorParameterExists = true;
                await LoadParametersAsync();
            }
        }

        // Reached on both success and failure, so the create icon becomes clickable again unless
        // the parameter now exists.
        isCreatingBraledorParameter = false;
        StateHasChanged();
    }

    /// <summary>
    /// Loads only the list for the current scope and nulls the other. True (Door Category) fetches
    /// all parameters, and false (Schedules) groups the parameters of the schedules chosen
    /// elsewhere in state. A load whose scope was switched away while it awaited is dropped, so it
    /// cannot overwrite the newer scope's list.
    /// </summary>
    private async Task LoadParametersAsync()
    {
        // Blazor renders when an awaited event handler or OnInitializedAsync first yields, so
        // clearing this flag makes placeholders appear while the fetch runs.
        ParametersLoaded = false;
        if (showAllParameters)
        {
            var parameters = await StateService.GetAllParametersAsync(true);
            // If the user switched to Schedules during the await, this result is stale. For
            // example, on a true-to-false switch the older call returns here and the newer grouped
            // load fills the list.
            if (!showAllParameters) return;
            AllParameters = parameters;
            GroupedParameters = null;
        }
        else
        {
            // The schedule ids come from state set elsewhere, so the grouped list reflects
            // whatever schedules are selected when the load starts.
            var scheduleIds = StateService.SingleRetrieveSelectedScheduleIds;
            var groups = await StateService.GetGroupedParametersAsync(scheduleIds, false);
            // This is the same staleness check for the Schedules branch: a switch to Door Category
            // during the await drops these groups.
            if (showAllParameters) return;
            GroupedParameters = groups;
            AllParameters = null;
        }

        ParametersLoaded = true;
        StateHasChanged();
    }

    private bool IsParameterSelected(string parameterId)
    {
        // If nothing is selected, the left side is null, so the comparison is true only for a
        // parameter whose Id is also null.
        return StateService.CurrentConfig.SingleRetrieveData.SelectedParameter?.Id == parameterId;
    }

    private void SelectParameter(RevitParameter parameter)
    {
        // The state is written first so that the error update, the local re-render and the change
        // notification all see the new selection.
        StateService.SetSingleRetrieveSelectedParameter(parameter);
        UpdateSelectedParameterErrorState();
        StateHasChanged();
        // Other subscribers to the state service are told after this component has re-rendered.
        StateService.NotifyStateChanged();
    }

    private async Task OnShowAllParametersChanged(bool value)
    {
        // The field must be set before loading, because LoadParametersAsync reads it both to pick
        // the scope and to spot stale results.
        showAllParameters = value;
        await LoadParametersAsync();
    }

    /// <summary>
    /// Each show and hide pair also toggles the title bar through BraledorUiService, so a popup that
    /// is opened must be closed through its Hide method to restore it.
    /// </summary>
    private void ShowInfoPopup()
    {
        showInfoPopup = true;
        // Opening a popup passes true to the title bar, and the matching Hide method passes false.
        BraledorUiService.UpdateTitleBar(true);
    }

    private void HideInfoPopup()
    {
        showInfoPopup = false;
        BraledorUiService.UpdateTitleBar(false);
    }

    private void ShowHelpPopup()
    {
        showHelpPopup = true;
        BraledorUiService.UpdateTitleBar(true);
    }

    private void HideHelpPopup()
    {
        showHelpPopup = false;
        BraledorUiService.UpdateTitleBar(false);
    }

    private void OnIconKeyDown(KeyboardEventArgs e, Action showPopup)
    {
        // KeyboardEventArgs.Key is " " for the space bar, so both Enter and Space act like a
        // click.
        if (e.Key == "Enter" || e.Key == " ")
        {
            showPopup();
        }
    }
}
