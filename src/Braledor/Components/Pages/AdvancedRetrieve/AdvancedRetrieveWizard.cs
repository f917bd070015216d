using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Braledor.Components.Pages.AdvancedRetrieve.Tabs;
using Braledor.Services.AdvancedRetrieve;
using Braledor.UIKit.Components;

namespace Braledor.Components.Pages.AdvancedRetrieve;

/// <summary>
/// The app's only page: the wizard's steps in the config's section order, each titled with its
/// section's error count once that section has been interacted with. The report comes last and
/// runs the retrieve when shown.
/// </summary>
[Route("/")]
public class AdvancedRetrieveWizard : ComponentBase, IDisposable
{
    [Inject] private AdvancedRetrieveStateService StateService { get; set; } = default!;

    private bool initialized;

    /// <summary>
    /// The counts read StateService.CurrentConfig on every render, as InitializeAsync may replace
    /// the config with saved preferences.
    /// </summary>
    private IReadOnlyList<Step> Steps =>
    [
        new("Door Schedule", Tab<ScheduleMultiRetrieveTab>(), () => StateService.CurrentConfig.MultiRetrieveSchedule is { Interacted: true } s ? s.ErrorCount : 0),
        new("Hardware Set Schedule", Tab<ScheduleStaticScheduleTab>(), () => StateService.CurrentConfig.StaticSchedule is { Interacted: true } s ? s.ErrorCount : 0),
        new("Select Door Schedule(s)", Tab<ScheduleSingleRetrieveTab>(), () => StateService.CurrentConfig.SingleRetrieveSchedule is { Interacted: true } s ? s.ErrorCount : 0),
        new("Single Retrieve", Tab<DataSingleRetrieveTab>(), () => StateService.CurrentConfig.SingleRetrieveData is { Interacted: true } s ? s.ErrorCount : 0),
        new("Report", Tab<Summary>()),
    ];

    private static RenderFragment Tab<TTab>() where TTab : IComponent => builder =>
    {
        builder.OpenComponent<TTab>(0);
        builder.CloseComponent();
    };

    protected override async Task OnInitializedAsync()
    {
        StateService.StateChanged += OnStateChanged;
        await StateService.InitializeAsync();
        initialized = true;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The steps wait for the project, settings and preferences, so no tab reads a config that
        // is about to be replaced.
        if (!initialized)
        {
            builder.OpenComponent<BodyHeaderPlaceholder>(0);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<StepSet>(1);
        builder.AddComponentParameter(2, "Steps", Steps);
        builder.CloseComponent();
    }

    private void OnStateChanged(object? sender, EventArgs e) => _ = InvokeAsync(StateHasChanged);

    public void Dispose() => StateService.StateChanged -= OnStateChanged;
}
