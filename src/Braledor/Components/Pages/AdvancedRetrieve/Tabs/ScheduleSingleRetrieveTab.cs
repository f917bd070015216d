/*
 * Renders a tab for picking door schedules, grouped into accordions, for a single retrieve, with
 * Select All and Clear All controls. The selection itself lives in the injected
 * AdvancedRetrieveStateService: this component only reads selected ids from it and calls its
 * select, deselect and clear methods. Groups are loaded once in OnInitializedAsync, and
 * placeholders render until loading finishes. Every selection change runs ValidateSelection, which
 * writes an error count into the state service's current config and notifies listeners. Disposing
 * the tab marks it as interacted and validates once more, so a tab left with no selection reports
 * an error.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using Braledor.Services;
using Braledor.Services.AdvancedRetrieve;
using Braledor.UIKit.Components;
using Braledor.UIKit.Organisms;
using static Braledor.UIKit.Components.Checkbox;

namespace Braledor.Components.Pages.AdvancedRetrieve.Tabs
{
    /// <summary>
    /// Keeps no selection of its own: checkbox states, subtitles and item selection are all
    /// recomputed from the state service on each render. That is why each handler calls
    /// StateHasChanged after it changes that service.
    /// </summary>
    public class ScheduleSingleRetrieveTab : ComponentBase, IDisposable
    {
        [Inject] private AdvancedRetrieveStateService StateService { get; set; } = default!;
        [Inject] private BraledorUiService BraledorUiService { get; set; } = default!;

        /// <summary>
        /// Starts empty rather than null, and OnInitializedAsync replaces a null result with an
        /// empty list. Some methods still guard against null.
        /// </summary>
        private List<ScheduleGroup> ScheduleGroups { get; set; } = [];
        /// <summary>
        /// While false, the frame shows three accordion placeholders instead of groups or the empty
        /// message.
        /// </summary>
        private bool ScheduleGroupsLoaded { get; set; }

        /// <summary>
        /// Blazor matches the numbers passed to each builder call between renders when it diffs the
        /// tree. Each number must stay tied to its place in this method, including inside the group
        /// loop, where every iteration reuses the same numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BodyHeader>(0);
            builder.AddComponentParameter(1, "Title", "Select Door Schedule(s)");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.AddMarkupContent(3, "\r\n    Select the appropriate schedule(s) for retrieving data from Braledor. ");
                headerBuilder.OpenElement(4, "span");
                headerBuilder.AddAttribute(5, "style", "font-size: 14px; line-height: 16px; height: 16px; display: inline-block;");
                headerBuilder.OpenComponent<Link>(6);
                headerBuilder.AddComponentParameter(7, "Url", "https://support.example/hc/en-us/articles/retrieve-process");
                headerBuilder.AddComponentParameter(8, "Text", "LEARN MORE");
                headerBuilder.AddComponentParameter(9, "ShowIcon", true);
                // The link is opened through BraledorUiService rather than by default navigation.
                headerBuilder.AddComponentParameter(10, "OnLinkClicked", EventCallback.Factory.Create<(string, string)>(this, OpenUrl));
                headerBuilder.CloseComponent();
                headerBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(11, "\r\n");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "list-controls disabled");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "select-all");
            builder.AddAttribute(16, "tabindex", "0");
            // Clicking anywhere in the select-all row runs SelectAll. The checkbox only shows the
            // state that GetSelectAllCheckboxState works out.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectAll));
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "select-all-check");
            builder.OpenComponent<Checkbox>(20);
            builder.AddComponentParameter(21, "AllowIndeterminate", true);
            builder.AddComponentParameter(22, "State", GetSelectAllCheckboxState());
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(23, "\r\n        ");
            builder.AddMarkupContent(24, "<div class=\"select-all-text subtitle1\">\r\n            Select All\r\n        </div>");
            builder.CloseElement();
            builder.AddMarkupContent(25, "\r\n    ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "clear-all");
            builder.AddAttribute(28, "tabindex", "0");
            // Clears every single-retrieve selection through the state service, including ids that
            // belong to no group shown here.
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearAll));
            builder.AddMarkupContent(30, "<div class=\"subtitle1\">\r\n            Clear All\r\n        </div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(31, "\r\n");

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "schedules");
            builder.OpenComponent<Frame>(34);
            builder.AddComponentParameter(35, "Header", "Schedules");
            builder.AddAttribute(36, "ChildContent", (RenderFragment)(frameBuilder =>
            {
                // There are three cases: not yet loaded (placeholders), loaded with groups
                // (accordions), and loaded with none (empty message).
                if (ScheduleGroupsLoaded)
                {
                    if (ScheduleGroups != null && ScheduleGroups.Count > 0)
                    {
                        // In C# the foreach variable is fresh on each iteration. Each lambda below
                        // therefore acts on its own group, not on the last group in the list.
                        foreach (ScheduleGroup group in ScheduleGroups)
                        {
                            frameBuilder.OpenComponent<AccordionItem<ScheduleGroup>>(37);
                            frameBuilder.AddComponentParameter(38, "Item", group);
                            // The header text is known synchronously, but the accordion expects a
                            // delegate that returns a Task, so it is wrapped with Task.FromResult.
                            frameBuilder.AddComponentParameter(39, "GetHeaderAsync", new Func<ScheduleGroup, Task<string>>(g => Task.FromResult(g.GroupName)));
                            frameBuilder.AddComponentParameter(40, "SelectionMode", SelectionMode.Multiple);
                            frameBuilder.AddComponentParameter(41, "IsSelectable", true);
                            // Worked out on each render from how many of this group's schedules
                            // are selected, for example Indeterminate when 2 of 5 are selected.
                            frameBuilder.AddComponentParameter(42, "CheckboxState", GetGroupCheckboxState(group));
                            frameBuilder.AddComponentParameter(43, "IsExpanded", group.IsExpanded);
                            // Writes the expanded flag back onto the group object, so the next
                            // render passes the same value to IsExpanded.
                            frameBuilder.AddComponentParameter(44, "IsExpandedChanged", EventCallback.Factory.Create<bool>(this, (bool expanded) =>
                            {
                                group.IsExpanded = expanded;
                            }));
                            // The group captured by the loop is passed along with the event args,
                            // so the handler selects or deselects that group's schedules.
                            frameBuilder.AddComponentParameter(45, "OnSelectionChanged", EventCallback.Factory.Create<AccordionItem<ScheduleGroup>.AccordionSelectionChangedEventArgs<ScheduleGroup>>(this,
                                (AccordionItem<ScheduleGroup>.AccordionSelectionChangedEventArgs<ScheduleGroup> args) =>
                                {
                                    OnAccordionSelectionChanged(args, group);
                                }));
                            frameBuilder.AddComponentParameter(46, "GetSubtitleAsync", new Func<ScheduleGroup, Task<string>>(GetAccordionSubtitleAsync));
                            // A group with no schedules is shown disabled.
                            frameBuilder.AddComponentParameter(47, "GetDisabledAsync", new Func<ScheduleGroup, Task<bool>>(g => Task.FromResult(g.Schedules.Count == 0)));
                            frameBuilder.AddAttribute(48, "ItemTemplate", (RenderFragment<ScheduleGroup>)(header => templateBuilder =>
                            {
                                templateBuilder.OpenElement(49, "div");
                                templateBuilder.AddAttribute(50, "class", "accordion-inside-list");
                                // Virtualize renders only the rows in view. Its ItemSize of 24
                                // matches the ListItem ItemHeight of 24, so the scroll position
                                // maps to the right rows.
                                templateBuilder.OpenComponent<Virtualize<Schedule>>(51);
                                templateBuilder.AddComponentParameter(52, "Items", group.Schedules);
                                templateBuilder.AddComponentParameter(53, "ItemSize", 24f);
                                templateBuilder.AddAttribute(54, "ItemContent", (RenderFragment<Schedule>)(schedule => itemBuilder =>
                                {
                                    itemBuilder.OpenComponent<ListItem<Schedule>>(55);
                                    itemBuilder.AddComponentParameter(56, "Item", schedule);
                                    itemBuilder.AddComponentParameter(57, "GetLabelAsync", new Func<Schedule, Task<string>>(GetScheduleLabelAsync));
                                    itemBuilder.AddComponentParameter(58, "SelectionMode", SelectionMode.Multiple);
                                    // Selection is checked against the state service at render
                                    // time, so this shows a change only after StateHasChanged is
                                    // called.
                                    itemBuilder.AddComponentParameter(59, "IsSelected", IsScheduleSelected(schedule.Id));
                                    itemBuilder.AddComponentParameter(60, "IsSelectable", true);
                                    itemBuilder.AddComponentParameter(61, "ItemHeight", 24);
                                    // Both the group and the schedule are captured, but the toggle
                                    // uses only the schedule's id.
                                    itemBuilder.AddComponentParameter(62, "OnClick", EventCallback.Factory.Create(this, () => ToggleScheduleSelection(group, schedule)));
                                    itemBuilder.AddComponentParameter(63, "GetHelpTextAsync", new Func<Schedule, Task<string>>(GetScheduleHelpTextAsync));
                                    itemBuilder.CloseComponent();
                                }));
                                // Shown in place of rows that Virtualize has not yet rendered.
                                templateBuilder.AddAttribute(64, "Placeholder", (RenderFragment<PlaceholderContext>)(context => placeholderBuilder =>
                                {
                                    placeholderBuilder.OpenComponent<ListItemPlaceholder>(65);
                                    placeholderBuilder.AddComponentParameter(66, "SelectionMode", SelectionMode.Multiple);
                                    placeholderBuilder.AddComponentParameter(67, "ItemHeight", "24px");
                                    placeholderBuilder.CloseComponent();
                                }));
                                templateBuilder.CloseComponent();
                                templateBuilder.CloseElement();
                            }));
                            frameBuilder.CloseComponent();
                        }
                    }
                    else
                    {
                        // Reached only after loading, when no groups came back.
                        frameBuilder.OpenComponent<EmptyContent<string>>(68);
                        frameBuilder.AddComponentParameter(69, "EmptyMessage", "No schedules found");
                        frameBuilder.CloseComponent();
                    }
                }
                else
                {
                    frameBuilder.OpenComponent<AccordionItemPlaceholder>(70);
                    frameBuilder.AddComponentParameter(71, "SelectionMode", SelectionMode.Multiple);
                    frameBuilder.CloseComponent();
                    frameBuilder.AddMarkupContent(72, "\r\n            ");
                    frameBuilder.OpenComponent<AccordionItemPlaceholder>(73);
                    frameBuilder.AddComponentParameter(74, "SelectionMode", SelectionMode.Multiple);
                    frameBuilder.CloseComponent();
                    frameBuilder.AddMarkupContent(75, "\r\n            ");
                    frameBuilder.OpenComponent<AccordionItemPlaceholder>(76);
                    frameBuilder.AddComponentParameter(77, "SelectionMode", SelectionMode.Multiple);
                    frameBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(78, "\r\n\r\n");
            builder.AddMarkupContent(79, "<style>\r\n    .accordion-inside-list {\r\n        display: flex;\r\n        flex-direction: column;\r\n        gap: 8px;\r\n        margin-top: -4px;\r\n        margin-left: 18px;\r\n        flex-shrink: 0;\r\n    }\r\n\r\n    .select-all {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 8px;\r\n        cursor: pointer;\r\n    }\r\n\r\n    .select-all-text {\r\n        user-select: none;\r\n        text-wrap: nowrap;\r\n    }\r\n\r\n    .clear-all {\r\n        cursor: pointer;\r\n        align-items: center;\r\n        user-select: none;\r\n        text-wrap: nowrap;\r\n        cursor: pointer;\r\n    }\r\n\r\n    .list-controls {\r\n        display: flex;\r\n        justify-content: flex-end;\r\n        align-items: center;\r\n        gap: 16px;\r\n        margin: 0px 16px;\r\n    }\r\n\r\n    .schedules {\r\n        display: flex;\r\n        flex-direction: column;\r\n        min-height: 0;\r\n        height: 100%;\r\n        flex-grow: 1;\r\n        flex-shrink: 1;\r\n        margin: 0 16px 16px 16px;\r\n    }\r\n\r\n    .disabled {\r\n        color: var(--Text-text-disabled, #737373);\r\n    }\r\n</style>");
        }

        /// <summary>
        /// The load runs once per component instance. Groups are collapsed first, then any earlier
        /// selection is restored before the loaded flag flips.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ScheduleGroupsLoaded = false;
            // A null result becomes an empty list, so the loops and the counts below never see
            // null.
            ScheduleGroups = await StateService.GetScheduleGroupsAsync() ?? [];
            foreach (ScheduleGroup group in ScheduleGroups)
            {
                // Each group opens collapsed, whatever flag it arrived with from the state
                // service.
                group.IsExpanded = false;
            }

            // Set pre-selected schedules
            if (StateService.CurrentConfig.SingleRetrieveSchedule.SelectedScheduleIds.Count == 0)
            {
                // Only when the config holds no selected ids are the schedules of a group named
                // exactly "Previously Selected" selected. An existing selection is left as it is,
                // and if no such group exists nothing is preselected.
                ScheduleGroup? previouslySelectedGroup = ScheduleGroups.FirstOrDefault(g => g.GroupName == "Previously Selected");
                if (previouslySelectedGroup != null)
                {
                    foreach (var schedule in previouslySelectedGroup.Schedules)
                    {
                        StateService.SelectSingleRetrieveSchedule(schedule.Id);
                    }
                }
            }

            // Set last, so the first render after the await still shows placeholders until the
            // preselection is done.
            ScheduleGroupsLoaded = true;
        }

        private bool IsScheduleSelected(string scheduleId)
        {
            return StateService.SingleRetrieveSelectedScheduleIds.Contains(scheduleId);
        }

        /// <summary>
        /// Flips one schedule between selected and not selected, then validates and re-renders so
        /// the checkboxes and subtitles update.
        /// </summary>
        private void ToggleScheduleSelection(ScheduleGroup group, Schedule schedule)
        {
            if (IsScheduleSelected(schedule.Id))
            {
                StateService.DeselectSingleRetrieveSchedule(schedule.Id);
            }
            else
            {
                StateService.SelectSingleRetrieveSchedule(schedule.Id);
            }
            ValidateSelection();
            StateHasChanged();
        }

        /// <summary>
        /// A group with no schedules gives a count of 0 and so shows Unchecked, never Checked.
        /// </summary>
        private CheckboxState GetGroupCheckboxState(ScheduleGroup group)
        {
            var selectedCount = group.Schedules.Count(s => StateService.SingleRetrieveSelectedScheduleIds.Contains(s.Id));
            if (selectedCount == 0) return CheckboxState.Unchecked;
            if (selectedCount == group.Schedules.Count) return CheckboxState.Checked;
            return CheckboxState.Indeterminate;
        }

        /// <summary>
        /// Counts across all groups, so one unselected schedule anywhere makes the state
        /// Indeterminate. With 0 schedules in total the count is 0, which gives Unchecked.
        /// </summary>
        private CheckboxState GetSelectAllCheckboxState()
        {
            if (ScheduleGroups == null || ScheduleGroups.Count == 0) return CheckboxState.Unchecked;
            
            var allSchedules = ScheduleGroups.SelectMany(g => g.Schedules).ToList();
            var selectedCount = allSchedules.Count(s => StateService.SingleRetrieveSelectedScheduleIds.Contains(s.Id));
            
            if (selectedCount == 0) return CheckboxState.Unchecked;
            if (selectedCount == allSchedules.Count) return CheckboxState.Checked;
            return CheckboxState.Indeterminate;
        }

        /// <summary>
        /// Sets the group's selection to match the checkbox state that the accordion reports. Null
        /// args or a null item return at once, with no validation and no re-render.
        /// </summary>
        private void OnAccordionSelectionChanged(AccordionItem<ScheduleGroup>.AccordionSelectionChangedEventArgs<ScheduleGroup> args, ScheduleGroup group)
        {
            if (args == null || args.Item == null) return;
            
            // Handle checkbox state changes
            if (args.CheckboxState == CheckboxState.Checked)
            {
                // Select all schedules in the group
                foreach (var schedule in group.Schedules)
                {
                    StateService.SelectSingleRetrieveSchedule(schedule.Id);
                }
            }
            else if (args.CheckboxState == CheckboxState.Unchecked)
            {
                // Deselect all schedules in the group
                foreach (var schedule in group.Schedules)
                {
                    StateService.DeselectSingleRetrieveSchedule(schedule.Id);
                }
            }
            // For Indeterminate state, we don't change anything as it's a mixed state
            
            // Always validate selection regardless of checkbox state
            ValidateSelection();
            StateHasChanged();
        }

        /// <summary>
        /// Builds text such as "3 of 7 selected" from the same count that GetGroupCheckboxState
        /// uses.
        /// </summary>
        private string GetAccordionSubtitle(ScheduleGroup group)
        {
            var selectedCount = group.Schedules.Count(s => StateService.SingleRetrieveSelectedScheduleIds.Contains(s.Id));
            return $"{selectedCount} of {group.Schedules.Count} selected";
        }

        private Task<string> GetAccordionSubtitleAsync(ScheduleGroup group) => 
            Task.FromResult(GetAccordionSubtitle(group));

        /// <summary>
        /// A null name becomes an empty label.
        /// </summary>
        private Task<string> GetScheduleLabelAsync(Schedule schedule) => 
            Task.FromResult(schedule.Name ?? string.Empty);

        private Task<string> GetScheduleHelpTextAsync(Schedule schedule) => 
            Task.FromResult(schedule.HelpText);

        /// <summary>
        /// Works as a toggle. When every schedule is already selected it hands off to ClearAll,
        /// which validates and re-renders itself, so the early return avoids doing that twice.
        /// </summary>
        private void SelectAll()
        {
            if (ScheduleGroups == null) return;
            
            // Get all schedules across all groups
            var allSchedules = ScheduleGroups.SelectMany(g => g.Schedules).ToList();
            
            // If all are selected, clear them. Otherwise, select all.
            var allSelected = allSchedules.Count(s => StateService.SingleRetrieveSelectedScheduleIds.Contains(s.Id)) == allSchedules.Count;
            
            if (allSelected)
            {
                ClearAll();
                return;
            }
            else
            {
                foreach (var schedule in allSchedules)
                {
                    StateService.SelectSingleRetrieveSchedule(schedule.Id);
                }
            }
            
            ValidateSelection();
            StateHasChanged();
        }

        private void ClearAll()
        {
            StateService.ClearAllSingleRetrieveSelections();
            ValidateSelection();
            StateHasChanged();
        }

        /// <summary>
        /// Only the url part of the tuple that the link reports is forwarded.
        /// </summary>
        private async Task OpenUrl((string title, string url) linkData)
        {
            await BraledorUiService.OpenUrlAsync(linkData.url);
        }

        /// <summary>
        /// Until the tab counts as interacted, the error count stays 0, so a fresh tab shows no
        /// error. After that it is 0 with at least one id selected, and 1 with none.
        /// </summary>
        private void ValidateSelection()
        {
            if (!StateService.SingleRetrieveInteracted)
            {
                StateService.CurrentConfig.SingleRetrieveSchedule.ErrorCount = 0;
                StateService.NotifyStateChanged();
                return;
            }

            StateService.CurrentConfig.SingleRetrieveSchedule.ErrorCount = StateService.SingleRetrieveSelectedScheduleIds.Count > 0 ? 0 : 1;
            StateService.NotifyStateChanged();
        }

        /// <summary>
        /// Leaving the tab sets both interacted flags before validating. With nothing selected at
        /// that point, the error count becomes 1 and listeners are notified.
        /// </summary>
        public void Dispose()
        {
            StateService.SingleRetrieveInteracted = true;
            StateService.CurrentConfig.SingleRetrieveSchedule.Interacted = true;
            ValidateSelection();
        }
    }
}
