/*
 * Renders one tab of a step-by-step wizard for setting up a static schedule. While an existence
 * check runs, it shows placeholder skeletons; afterwards it shows either an option picker or a
 * create form. Which view appears depends on two flags in the injected state service. Once loading
 * ends, it takes over the cascaded StepSet's navigation callback so that Next and Back can switch
 * between picker and form inside the tab. On disposal it records validation errors for the
 * schedule config and detaches that callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Braledor.Services;
using Braledor.Services.AdvancedRetrieve;
using Braledor.UIKit.Components;
using Braledor.UIKit.Organisms;
using System;
using System.Threading.Tasks;

namespace Braledor.Components.Pages.AdvancedRetrieve.Tabs
{
    public class ScheduleStaticScheduleTab : ComponentBase, IDisposable
    {
        /// <summary>
        /// Emitted after whichever branch renders, so these class rules are present in the page in
        /// the loading, picker and form states alike.
        /// </summary>
        private const string StyleMarkup =
            "<style>\r\n    .option-list {\r\n        display: flex;\r\n        padding: 12px 10px 16px 16px;\r\n        flex-direction: column;\r\n        align-items: flex-start;\r\n        gap: 16px;\r\n        align-self: stretch;\r\n        overflow-y: auto;\r\n    }\r\n\r\n" +
            "        .option-list::-webkit-scrollbar {\r\n            width: 6px;\r\n            height: 6px;\r\n            border: 0;\r\n        }\r\n\r\n" +
            "        .option-list::-webkit-scrollbar-thumb {\r\n            border-radius: 8px;\r\n            background: var(--Backgrounds-background-secondary, #262626);\r\n            border: 0;\r\n        }\r\n\r\n" +
            "        .option-list::-webkit-scrollbar-track {\r\n            border-radius: 8px;\r\n            border: 0;\r\n            background: #D4D4D4;\r\n        }\r\n\r\n" +
            "    .option-item {\r\n        border-radius: 4px;\r\n        cursor: pointer;\r\n    }\r\n\r\n" +
            "    .static-schedule-setup {\r\n        display: flex;\r\n        padding: 12px 16px 16px 16px;\r\n        flex-direction: column;\r\n        align-items: flex-start;\r\n        gap: 16px;\r\n        flex: 1 0 0;\r\n        align-self: stretch;\r\n    }\r\n\r\n" +
            "    .static-schedule-info {\r\n        cursor: pointer;\r\n    }\r\n</style>";

        /// <summary>
        /// Holds the current config and the flags read by rendering, the navigation handler and
        /// Dispose.
        /// </summary>
        [Inject]
        private AdvancedRetrieveStateService StateService { get; set; } = default!;

        [Inject] 
        private BraledorUiService BraledorUiService { get; set; } = default!;

        /// <summary>
        /// May be null; then navigation is never intercepted and Dispose skips detaching.
        /// </summary>
        [CascadingParameter] 
        public StepSet? StepSet { get; set; }

        /// <summary>
        /// Starts true so the first render, which happens before the awaited check completes, shows
        /// placeholders rather than a view chosen from unchecked flags.
        /// </summary>
        private bool isLoading = true;
        /// <summary>
        /// Lets an initialization that finishes after the tab was removed skip attaching the
        /// navigation handler.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Each branch uses its own sequence numbers (0 to 14, 15, 16), so switching branches is
        /// diffed as different content; only the style markup at 17 is shared.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (isLoading)
            {
                builder.OpenComponent<BodyHeaderPlaceholder>(0);
                builder.CloseComponent();
                builder.AddMarkupContent(1, "\r\n    ");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "ml-8 mt-8 mr-32");

                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "style", "margin-left: 2px; margin-top: -4px;");
                builder.OpenComponent<AccordionItemPlaceholder>(6);
                builder.AddComponentParameter(7, "SelectionMode", SelectionMode.Single);
                builder.AddComponentParameter(8, "ShowArrowPlaceholder", false);
                builder.CloseComponent();
                builder.CloseElement();

                builder.AddMarkupContent(9, "\r\n        ");

                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "style", "margin-left: 2px; margin-top: 32px;");
                builder.OpenComponent<AccordionItemPlaceholder>(12);
                builder.AddComponentParameter(13, "SelectionMode", SelectionMode.Single);
                builder.AddComponentParameter(14, "ShowArrowPlaceholder", false);
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
            }
            else if (StateService.StaticScheduleExists && !StateService.ShowStaticScheduleAdditionalStep)
            {
                // Picker appears only when a schedule exists and Next has not yet moved to the
                // additional step.
                builder.OpenComponent<StaticSchedule.SelectOption>(15);
                builder.CloseComponent();
            }
            else
            {
                // Reached both after Next sets the additional-step flag and whenever no schedule
                // exists; in the latter case the form shows directly and there is no picker step.
                builder.OpenComponent<StaticSchedule.CreateSchedule>(16);
                builder.CloseComponent();
            }

            builder.AddMarkupContent(17, StyleMarkup);
        }

        /// <summary>
        /// Acts only when a schedule exists; otherwise the event is left unhandled and the StepSet
        /// navigates normally, since the form is the tab's only view.
        /// </summary>
        private void OnStepSetNavigating(StepNavigatingEventArgs e)
        {
            if (StateService.StaticScheduleExists)
            {
                switch (e.Direction)
                {
                    case StepNavigationDirection.Next:
                        // The first Next from the picker opens the create form instead of
                        // leaving the tab. When updating a previously created schedule, Next
                        // passes through unchanged.
                        if (!StateService.ShowStaticScheduleAdditionalStep && !StateService.CurrentConfig.StaticSchedule.UpdatePreviouslyCreated)
                        {
                            // Because the callback's receiver is this component, Blazor re-renders
                            // it after the handler returns, and BuildRenderTree then picks the
                            // create form.
                            StateService.ShowStaticScheduleAdditionalStep = true;
                            e.Handled = true;
                        }
                        break;
                    case StepNavigationDirection.Back:
                        if (StateService.ShowStaticScheduleAdditionalStep)
                        {
                            StateService.ShowStaticScheduleAdditionalStep = false;
                            // Mark as handled so the StepSet won't navigate away
                            e.Handled = true;
                        }
                        break;
                }
            }
        }

        protected override async Task OnInitializedAsync()
        {
            isLoading = true;
            // Forces a render with placeholders before the await.
            StateHasChanged();
            await StateService.CheckSchedulesExistAsync();
            isLoading = false;
            // Re-renders with the picker or form now that the existence flags are known.
            StateHasChanged();

            if (StepSet != null && !disposed)
            {
                // The handler is attached only after loading finishes, so navigation during the
                // check is not intercepted by this tab. If no StepSet cascades, or the tab was left
                // during the check, it is never attached.
                StepSet.OnNavigating = new EventCallback<StepNavigatingEventArgs>(this, (Action<StepNavigatingEventArgs>)OnStepSetNavigating);
            }
        }

        public void Dispose()
        {
            // Set first so an initialization still awaiting the check sees it when it resumes.
            disposed = true;
            // Don't clear config when switching to a different update mode, as this can be done accidentally leading to bad experience.
            // When switching to other scenarios and back this will be synchronized with current config if needed and triggered by form field interaction.
            // Showing errors just might not be relevant...
            if (!StateService.CurrentConfig.StaticSchedule.UpdatePreviouslyCreated)
            {
                StateService.StaticScheduleInteracted = true;
                // Counts blank required fields: a blank name with a filled parameter gives 1, and
                // both blank give 2.
                int errorCount = 0;
                errorCount += string.IsNullOrWhiteSpace(StateService.CurrentConfig.StaticSchedule.ScheduleName) ? 1 : 0;
                errorCount += string.IsNullOrWhiteSpace(StateService.CurrentConfig.StaticSchedule.ParameterName) ? 1 : 0;
                StateService.CurrentConfig.StaticSchedule.ErrorCount = errorCount; 
            }
            else
            {
                // In update mode the form's required fields are not checked, so the interaction
                // flag and error count are reset.
                StateService.StaticScheduleInteracted = false;
                StateService.CurrentConfig.StaticSchedule.ErrorCount = 0;
            }

            // Unsubscribe from StepSet.OnNavigating
            if (StepSet != null)
            {
                // Clears the callback even if this tab never attached one, for example when it was
                // disposed during loading.
                StepSet.OnNavigating = default;
            }
        }
    }
}
