using Microsoft.AspNetCore.Components;
using Braledor.Components.Pages.AdvancedRetrieve.Tabs.MultiRetrieve;
using Braledor.Services;
using Braledor.Services.AdvancedRetrieve;
using Braledor.UIKit.Components;
using Braledor.UIKit.Organisms;

namespace Braledor.Components.Pages.AdvancedRetrieve.Tabs;

public partial class ScheduleMultiRetrieveTab : ComponentBase, IDisposable
{
    [Inject] private AdvancedRetrieveStateService StateService { get; set; } = default!;
    [Inject] private BraledorUiService BraledorUiService { get; set; } = default!;
    
    [CascadingParameter] public StepSet? StepSet { get; set; }
    private bool isLoading = true;
    private bool disposed;

    /// <summary>
    /// With existing schedules the tab holds two views: Next from the option choice reveals the
    /// next view, and Back from there returns to the choice. Marking the event handled keeps
    /// the wizard on this step.
    /// </summary>
    private void OnStepSetNavigating(StepNavigatingEventArgs e)
    {
        if (StateService.MultiRetrieveScheduleExists)
        {
            switch (e.Direction)
            {
                case StepNavigationDirection.Next when !StateService.ShowMultiRetrieveAdditionalStep:
                    StateService.ShowMultiRetrieveAdditionalStep = true;
                    e.Handled = true;
                    break;
                case StepNavigationDirection.Back when StateService.ShowMultiRetrieveAdditionalStep:
                    StateService.ShowMultiRetrieveAdditionalStep = false;
                    e.Handled = true;
                    break;
            }
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // Set loading state and update UI
        isLoading = true;
        // Renders the placeholders before the check starts.
        StateHasChanged();

        await StateService.CheckSchedulesExistAsync();
        
        // Reset update flag if no schedules exist
        if (!StateService.MultiRetrieveScheduleExists)
        {
            // Without existing schedules the update path cannot be shown, so a stale true would
            // leave no schedules to select.
            StateService.CurrentConfig.MultiRetrieveSchedule.UpdatePreviouslyCreated = false;
        }
        
        // Clear loading state and update UI
        isLoading = false;
        StateHasChanged();
        
        if (StepSet != null && !disposed)
        {
            // The handler is attached only after loading, so navigation during the check goes
            // through the step set unchanged; a tab left during the check attaches none.
            StepSet.OnNavigating = new EventCallback<StepNavigatingEventArgs>(this, new Action<StepNavigatingEventArgs>(OnStepSetNavigating));
        }
    }

    public void Dispose()
    {
        disposed = true;
        // Leaving the tab sets the error count: creating needs a name, phase and phase filter, so
        // 0 to 3 errors; updating needs at least one selected schedule, so 0 or 1.
        if (!StateService.CurrentConfig.MultiRetrieveSchedule.UpdatePreviouslyCreated)
        {
            StateService.MultiRetrieveInteracted = true;
            
            var errors = 0;
            errors += string.IsNullOrWhiteSpace(StateService.CurrentConfig.MultiRetrieveSchedule.ScheduleName) ? 1 : 0;
            errors += string.IsNullOrWhiteSpace(StateService.CurrentConfig.MultiRetrieveSchedule.PhaseId) ? 1 : 0;
            errors += string.IsNullOrWhiteSpace(StateService.CurrentConfig.MultiRetrieveSchedule.PhaseFilterId) ? 1 : 0;
            
            StateService.CurrentConfig.MultiRetrieveSchedule.ErrorCount = errors;
        }
        else
        {
            StateService.MultiRetrieveInteracted = true;
            
            StateService.CurrentConfig.MultiRetrieveSchedule.ErrorCount = 
                !StateService.CurrentConfig.MultiRetrieveSchedule.SelectedScheduleIds.Any() ? 1 : 0;
        }
        
        if (StepSet != null)
        {
            // Detaching stops the step set from calling into a disposed tab.
            StepSet.OnNavigating = default;
        }
    }
}
