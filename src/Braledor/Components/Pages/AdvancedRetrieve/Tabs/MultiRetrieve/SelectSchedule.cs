/*
 * Renders one step of the multi-retrieve flow: a list of schedule groups, each an accordion
 * holding a virtualized list of schedules, with Select All and Clear All controls above it.
 * Selection is kept as a collection of schedule ids in the injected AdvancedRetrieveStateService,
 * not in this component. Handlers call the service's select, deselect or clear methods and then
 * re-render. Group checkboxes, the Select All checkbox and the "n of m selected" subtitles are
 * recomputed from that id collection on each render. OnInitializedAsync loads the groups,
 * collapses them and, on the first load tracked by the service, preselects the group named
 * "Previously Selected".
 */
#pragma warning disable 1591

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Braledor.Services.AdvancedRetrieve;
using Braledor.UIKit.Components;
using Braledor.UIKit.Organisms;
using static Braledor.UIKit.Components.Checkbox;

namespace Braledor.Components.Pages.AdvancedRetrieve.Tabs.MultiRetrieve
{
    /// <summary>
    /// Holds only the loaded groups and a loading flag; every selection read or write goes through
    /// StateService so the chosen ids are kept outside this component.
    /// </summary>
    public class SelectSchedule : ComponentBase
    {
        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Page heading with a short instruction line for the user.
            __builder.OpenComponent<BodyHeader>(0);
            __builder.AddComponentParameter(1, "Title", "Select Door Schedule(s)");
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(
            (__builder2) =>
            {
                __builder2.AddMarkupContent(3, "\r\n        Select the appropriate schedule(s) to append the Braledor parameters.\r\n    ");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(4, "\r\n");
            // Control row, right-aligned by the .list-controls style, holding the Select All and
            // Clear All buttons.
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "list-controls");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "select-all");
            __builder.AddAttribute(9, "tabindex", "0");
            // The click handler sits on the whole block, so clicking the checkbox or its label
            // runs SelectAll; SelectAll toggles, clearing everything when every schedule is
            // already selected.
            __builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectAll));
            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "select-all-check");
            // Tri-state checkbox; its State is recomputed on each render and no change callback is
            // passed here, so clicks reach SelectAll through the enclosing div.
            __builder.OpenComponent<Checkbox>(13);
            __builder.AddComponentParameter(14, "AllowIndeterminate", true);
            __builder.AddComponentParameter(15, "State", GetSelectAllCheckboxState());
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(16, "\r\n        ");
            __builder.AddMarkupContent(17, "<div class=\"select-all-text subtitle1\">\r\n            Select All\r\n        </div>");
            __builder.CloseElement();
            __builder.AddMarkupContent(18, "\r\n    ");
            __builder.OpenElement(19, "div");
            __builder.AddAttribute(20, "class", "clear-all");
            __builder.AddAttribute(21, "tabindex", "0");
            // Clear All removes every selection through the service.
            __builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearAll));
            __builder.AddMarkupContent(23, "<div class=\"subtitle1\">\r\n            Clear All\r\n        </div>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(24, "\r\n");
            __builder.OpenElement(25, "div");
            __builder.AddAttribute(26, "class", "schedules");
            __builder.OpenComponent<Frame>(27);
            __builder.AddComponentParameter(28, "Header", "Schedules");
            __builder.AddAttribute(29, "ChildContent", (RenderFragment)(
            (__builder2) =>
            {
                // Until loading finishes, three placeholder accordions are shown; afterwards
                // either the groups or a "No schedules" message.
                if (ScheduleGroupsLoaded)
                {
                    if (ScheduleGroups != null && ScheduleGroups.Count > 0)
                    {
                        foreach (var group in ScheduleGroups)
                        {
                            // One accordion per group, with multi-select so its header checkbox
                            // selects or clears the whole group.
                            __builder2.OpenComponent<AccordionItem<ScheduleGroup>>(30);
                            __builder2.AddComponentParameter(31, "Item", group);
                            __builder2.AddComponentParameter(32, "GetHeaderAsync", (Func<ScheduleGroup, Task<string>>)((ScheduleGroup g) => Task.FromResult<string>(g.GroupName)));
                            __builder2.AddComponentParameter(33, "SelectionMode", SelectionMode.Multiple);
                            __builder2.AddComponentParameter(34, "IsSelectable", true);
                            // Header checkbox is Checked, Unchecked or Indeterminate depending on
                            // how many of this group's schedules are selected.
                            __builder2.AddComponentParameter(35, "CheckboxState", GetGroupCheckboxState(group));
                            __builder2.AddComponentParameter(36, "IsExpanded", group.IsExpanded);
                            // Expansion is written back onto the group object so it survives
                            // re-renders; OnInitializedAsync resets it to collapsed.
                            __builder2.AddComponentParameter(37, "IsExpandedChanged", EventCallback.Factory.Create<bool>(this, (bool expanded) => { group.IsExpanded = expanded; }));
                            // The lambda captures this iteration's group, so the handler acts on
                            // the group whose header was clicked.
                            __builder2.AddComponentParameter(38, "OnSelectionChanged", EventCallback.Factory.Create<AccordionItem<ScheduleGroup>.AccordionSelectionChangedEventArgs<ScheduleGroup>>(this, (args) => OnAccordionSelectionChanged(args, group)));
                            __builder2.AddComponentParameter(39, "GetSubtitleAsync", (Func<ScheduleGroup, Task<string>>)(GetAccordionSubtitleAsync));
                            // A group with no schedules is reported as disabled to the accordion.
                            __builder2.AddComponentParameter(40, "GetDisabledAsync", (Func<ScheduleGroup, Task<bool>>)((ScheduleGroup g) => Task.FromResult<bool>(g.Schedules.Count == 0)));
                            __builder2.AddAttribute(41, "ItemTemplate", (RenderFragment<ScheduleGroup>)((ScheduleGroup header) => (__builder3) => {
                                __builder3.OpenElement(42, "div");
                                __builder3.AddAttribute(43, "class", "accordion-inside-list");
                                // Virtualize renders only the rows in view; ItemSize 24 matches
                                // ListItem's ItemHeight 24 and the placeholder's 24px so its
                                // scroll calculations line up with the real row height.
                                __builder3.OpenComponent<Virtualize<Schedule>>(44);
                                __builder3.AddComponentParameter(45, "Items", group.Schedules);
                                __builder3.AddComponentParameter(46, "ItemSize", 24f);
                                __builder3.AddAttribute(47, "ItemContent", (RenderFragment<Schedule>)((Schedule schedule) => (__builder4) => {
                                    __builder4.OpenComponent<ListItem<Schedule>>(48);
                                    __builder4.AddComponentParameter(49, "Item", schedule);
                                    __builder4.AddComponentParameter(50, "GetLabelAsync", (Func<Schedule, Task<string>>)(GetScheduleLabelAsync));
                                    __builder4.AddComponentParameter(51, "SelectionMode", SelectionMode.Multiple);
                                    // Selection is looked up in the service on each render, so
                                    // changes made elsewhere show after the next render.
                                    __builder4.AddComponentParameter(52, "IsSelected", IsScheduleSelected(schedule.Id));
                                    __builder4.AddComponentParameter(53, "IsSelectable", true);
                                    __builder4.AddComponentParameter(54, "ItemHeight", 24);
                                    // Clicking a row toggles that one schedule's id in the
                                    // service.
                                    __builder4.AddComponentParameter(55, "OnClick", EventCallback.Factory.Create(this, () => ToggleScheduleSelection(group, schedule)));
                                    __builder4.AddComponentParameter(56, "GetHelpTextAsync", (Func<Schedule, Task<string>>)(GetScheduleHelpTextAsync));
                                    __builder4.CloseComponent();
                                }
                                )
                                );
                                // Shown for rows Virtualize has not yet rendered while scrolling.
                                __builder3.AddAttribute(57, "Placeholder", (RenderFragment<PlaceholderContext>)((PlaceholderContext context) => (__builder4) => {
                                    __builder4.OpenComponent<ListItemPlaceholder>(58);
                                    __builder4.AddComponentParameter(59, "SelectionMode", SelectionMode.Multiple);
                                    __builder4.AddComponentParameter(60, "ItemHeight", "24px");
                                    __builder4.CloseComponent();
                                }
                                )
                                );
                                __builder3.CloseComponent();
                                __builder3.CloseElement();
                            }
                            ));
                            __builder2.CloseComponent();
                        }
                    }
                    else
                    {
                        // Reached when the loaded list is null or empty; a null result from the
                        // service is turned into an empty list during initialization.
                        __builder2.OpenComponent<EmptyContent<string>>(61);
                        __builder2.AddComponentParameter(62, "EmptyMessage", "No schedules");
                        __builder2.CloseComponent();
                    }
                }
                else
                {
                    // Three fixed placeholder rows stand in for the accordions while the await in
                    // OnInitializedAsync is pending.
                    __builder2.OpenComponent<AccordionItemPlaceholder>(63);
                    __builder2.AddComponentParameter(64, "SelectionMode", SelectionMode.Multiple);
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(65, "\r\n            ");
                    __builder2.OpenComponent<AccordionItemPlaceholder>(66);
                    __builder2.AddComponentParameter(67, "SelectionMode", SelectionMode.Multiple);
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(68, "\r\n            ");
                    __builder2.OpenComponent<AccordionItemPlaceholder>(69);
                    __builder2.AddComponentParameter(70, "SelectionMode", SelectionMode.Multiple);
                    __builder2.CloseComponent();
                }
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(71, "\r\n\r\n\r\n");
            // Style block rendered with the component; these class selectors apply to matching
            // elements on the whole page while it is shown.
            __builder.AddMarkupContent(72, "<style>\r\n    .accordion-inside-list {\r\n        display: flex;\r\n        flex-direction: column;\r\n        gap: 8px;\r\n        margin-top: -4px;\r\n        margin-left: 18px;\r\n        flex-shrink: 0;\r\n    }\r\n\r\n    .select-all {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 8px;\r\n        cursor: pointer;\r\n    }\r\n\r\n    .select-all-text {\r\n        user-select: none;\r\n        text-wrap: nowrap;\r\n    }\r\n\r\n    .clear-all {\r\n        cursor: pointer;\r\n        align-items: center;\r\n        user-select: none;\r\n        text-wrap: nowrap;\r\n        cursor: pointer;\r\n    }\r\n\r\n    .list-controls {\r\n        display: flex;\r\n        justify-content: flex-end;\r\n        align-items: center;\r\n        gap: 16px;\r\n        margin: 0px 16px;\r\n    }\r\n\r\n    .schedules {\r\n        display: flex;\r\n        flex-direction: column;\r\n        min-height: 0;\r\n        height: 100%;\r\n        flex-grow: 1;\r\n        flex-shrink: 1;\r\n        margin: 0 16px 16px 16px;\r\n    }\r\n</style>");
        }
        /// <summary>
        /// Owns the selected-id collection and the first-load flag that this component reads and
        /// updates.
        /// </summary>
        [Inject] private AdvancedRetrieveStateService StateService { get; set; }

        /// <summary>
        /// Starts as an empty list so a render before loading completes never sees null.
        /// </summary>
        private List<ScheduleGroup> ScheduleGroups { get; set; } = new();
        /// <summary>
        /// False during the await in OnInitializedAsync; Blazor renders once while that await is
        /// pending, which is when the placeholders appear.
        /// </summary>
        private bool ScheduleGroupsLoaded { get; set; }

        protected override async Task OnInitializedAsync()
        {

            ScheduleGroupsLoaded = false;
            // A null result becomes an empty list, which renders the "No schedules" message.
            ScheduleGroups = await StateService.GetScheduleGroupsAsync() ?? new List<ScheduleGroup>();
            foreach (var item in ScheduleGroups)
            {
                // Every initialization collapses all groups, so expansion is not carried over from
                // an earlier visit.
                item.IsExpanded = false;
            }
            // Preselection runs only while the service's flag is unset, so schedules the user
            // later deselects are not selected again when the component is shown again.
            if (!StateService.HasFirstLoadedSelectSchedule)
            {
                // Matched by exact group name; if no such group exists nothing is preselected, but
                // the flag is still set below.
                var previouslySelectedGroup = ScheduleGroups?.FirstOrDefault(g => g.GroupName == "Previously Selected");
                if (previouslySelectedGroup != null)
                {
                    foreach (var schedule in previouslySelectedGroup.Schedules)
                    {
                        StateService.SelectMultiRetrieveSchedule(schedule.Id);
                    }
                }
                StateService.HasFirstLoadedSelectSchedule = true;
            }
            ScheduleGroupsLoaded = true;
        }



        private bool IsScheduleSelected(string scheduleId)
        {
            return StateService.MultiRetrieveSelectedScheduleIds.Contains(scheduleId);
        }


        /// <summary>
        /// After the toggle, StateHasChanged re-renders so the row, the group checkbox, the
        /// subtitle and Select All all reflect the change.
        /// </summary>
        private void ToggleScheduleSelection(ScheduleGroup group, Schedule schedule)
        {
            if (IsScheduleSelected(schedule.Id))
            {
                StateService.DeselectMultiRetrieveSchedule(schedule.Id);
            }
            else
            {
                StateService.SelectMultiRetrieveSchedule(schedule.Id);
            }
            StateHasChanged();
        }
        /// <summary>
        /// Example: a group of 3 with 1 selected gives Indeterminate, with 3 gives Checked. An
        /// empty group gives Unchecked because the zero test runs before the equality test.
        /// </summary>
        private CheckboxState GetGroupCheckboxState(ScheduleGroup group)
        {
            var selectedCount = group.Schedules.Count(s => StateService.MultiRetrieveSelectedScheduleIds.Contains(s.Id));
            if (selectedCount == 0)
                return CheckboxState.Unchecked;
            if (selectedCount == group.Schedules.Count)
                return CheckboxState.Checked;
            return CheckboxState.Indeterminate;
        }

        /// <summary>
        /// Same rule across all groups combined; no groups, or groups with no schedules, give
        /// Unchecked.
        /// </summary>
        private CheckboxState GetSelectAllCheckboxState()
        {
            if (ScheduleGroups == null || ScheduleGroups.Count == 0)
                return CheckboxState.Unchecked;
            var allSchedules = ScheduleGroups.SelectMany(g => g.Schedules).ToList();
            var selectedCount = allSchedules.Count(s => StateService.MultiRetrieveSelectedScheduleIds.Contains(s.Id));
            if (selectedCount == 0)
                return CheckboxState.Unchecked;
            if (selectedCount == allSchedules.Count)
                return CheckboxState.Checked;
            return CheckboxState.Indeterminate;
        }


        /// <summary>
        /// Checked selects every schedule in the group and Unchecked deselects them all; any other
        /// state changes no selection but still notifies the service and re-renders.
        /// </summary>
        private void OnAccordionSelectionChanged(AccordionItem<ScheduleGroup>.AccordionSelectionChangedEventArgs<ScheduleGroup> args, ScheduleGroup group)
        {
            if (args == null || args.Item == null)
                return;
            if (args.CheckboxState == CheckboxState.Checked)
            {
                foreach (var schedule in group.Schedules)
                {
                    StateService.SelectMultiRetrieveSchedule(schedule.Id);
                }
            }
            else if (args.CheckboxState == CheckboxState.Unchecked)
            {
                foreach (var schedule in group.Schedules)
                {
                    StateService.DeselectMultiRetrieveSchedule(schedule.Id);
                }
            }
            StateService.NotifyStateChanged();
            StateHasChanged();
        }

        /// <summary>
        /// Example: a group of 5 with 2 selected yields "2 of 5 selected".
        /// </summary>
        private string GetAccordionSubtitle(ScheduleGroup group)
        {
            var selectedCount = group.Schedules.Count(s => StateService.MultiRetrieveSelectedScheduleIds.Contains(s.Id));
            return $"{selectedCount} of {group.Schedules.Count} selected";
        }

        /// <summary>
        /// Async wrapper because the accordion takes a function returning a Task.
        /// </summary>
        private Task<string> GetAccordionSubtitleAsync(ScheduleGroup group) => Task.FromResult(GetAccordionSubtitle(group));

        /// <summary>
        /// A null name becomes an empty label.
        /// </summary>
        private Task<string> GetScheduleLabelAsync(Schedule schedule) => Task.FromResult(schedule.Name ?? string.Empty);

        private Task<string> GetScheduleHelpTextAsync(Schedule schedule) => Task.FromResult(schedule.HelpText);

        /// <summary>
        /// Works as a toggle. With 4 schedules all selected it clears; with 3 of 4 selected it
        /// selects the rest. With no schedules at all, 0 equals 0, so it clears.
        /// </summary>
        private void SelectAll()
        {
            if (ScheduleGroups == null)
                return;
            var allSchedules = ScheduleGroups.SelectMany(g => g.Schedules).ToList();
            var selectedCount = allSchedules.Count(s => StateService.MultiRetrieveSelectedScheduleIds.Contains(s.Id));
            if (selectedCount == allSchedules.Count)
            {
                ClearAll();
                return;
            }
            foreach (var schedule in allSchedules)
            {
                StateService.SelectMultiRetrieveSchedule(schedule.Id);
            }
            StateHasChanged();
        }

        /// <summary>
        /// Delegates the clearing to the service, then re-renders so every checkbox and subtitle
        /// drops to unselected.
        /// </summary>
        private void ClearAll()
        {
            StateService.ClearAllMultiRetrieveSelections();
            StateHasChanged();
        }

        /// <summary>
        /// True when every schedule in every group is selected; with no schedules at all, All
        /// returns true.
        /// </summary>
        private bool IsAllSelected => ScheduleGroups != null && ScheduleGroups.SelectMany(g => g.Schedules).All(s => StateService.MultiRetrieveSelectedScheduleIds.Contains(s.Id));
    }
}
#pragma warning restore 1591
