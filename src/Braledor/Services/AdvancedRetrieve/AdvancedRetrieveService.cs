/*
 * Routes every data call to the data source the manager holds as current, through CallAsync, which
 * reads manager.CurrentProvider at the moment the call starts and awaits it. A counter of calls in
 * flight, shared by all methods, backs IsBusy and raises BusyStateChanged on the edges between
 * idle and busy; the state service forwards that as its own StateChanged. SetDataSource therefore
 * changes only calls made after it, while calls already running finish on the provider they
 * started with.
 */
using Braledor.Services.AdvancedRetrieve.DataProviders;
using Braledor.Services.AdvancedRetrieve.DTOs;

namespace Braledor.Services.AdvancedRetrieve;

/// <summary>
/// Sends every data call to the manager's current data source and reports when calls are in
/// flight.
/// </summary>
public class AdvancedRetrieveService : IAdvancedRetrieveService
{
    private readonly AdvancedRetrieveDataSourceManager manager;
    /// <summary>
    /// Changed only through Interlocked, so overlapping calls on different threads count correctly;
    /// 0 means idle.
    /// </summary>
    private int callsInFlight;

    /// <summary>
    /// useDemoProvider comes from the "demo" start argument and makes the sample model current.
    /// </summary>
    public AdvancedRetrieveService(AdvancedRetrieveDataSourceManager manager, bool useDemoProvider)
    {
        this.manager = manager;
        if (useDemoProvider)
        {
            // Demo is one of the two keys the manager's dictionary is built with, so this switch
            // cannot hit the unknown-name throw.
            manager.SetCurrentDataSource(AdvancedRetrieveDataSourceManager.Demo);
        }
    }

    public event Action<bool>? BusyStateChanged;

    /// <summary>
    /// Volatile.Read gives the latest count without a lock; with two overlapping calls it reads 2
    /// and IsBusy is true.
    /// </summary>
    public bool IsBusy => Volatile.Read(ref callsInFlight) > 0;

    public string GetCurrentDataSource() => manager.CurrentDataSource;

    /// <summary>
    /// Names match ignoring case, so "demo" selects Demo; an unknown name throws ArgumentException
    /// and leaves the source unchanged.
    /// </summary>
    public void SetDataSource(string dataSource) => manager.SetCurrentDataSource(dataSource);

    /// <summary>
    /// Overlapping calls raise true once, when the first starts, and false once, when the last
    /// ends, whether it succeeded or threw.
    /// </summary>
    private async Task<T> CallAsync<T>(Func<IAdvancedRetrieveDataProvider, Task<T>> call)
    {
        // Trace: the first call moves 0 to 1 and raises true; a second call overlapping it moves 1
        // to 2 and raises nothing.
        if (Interlocked.Increment(ref callsInFlight) == 1)
        {
            // Handlers run synchronously here, before the provider is called.
            BusyStateChanged?.Invoke(true);
        }

        try
        {
            // The provider is looked up here on each call, so it is the source current at call
            // time.
            return await call(manager.CurrentProvider);
        }
        finally
        {
            // Trace: the earlier of two calls ends moving 2 to 1 and stays silent; the last moves
            // 1 to 0 and raises false. Being in finally, the decrement also runs on an exception
            // or cancellation, so a failed call cannot leave the service busy.
            if (Interlocked.Decrement(ref callsInFlight) == 0)
            {
                BusyStateChanged?.Invoke(false);
            }
        }
    }

    public Task<GetProjectsResponse> GetProjectsAsync(GetProjectsRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.GetProjectsAsync(request, cancellationToken));

    /// <summary>
    /// The provider's metric call returns no value, so the lambda returns true to fit CallAsync's
    /// Task of T, and callers see a plain Task.
    /// </summary>
    public Task LogMetricAsync(string kind, string tool, string step, long projectId, CancellationToken cancellationToken = default) =>
        CallAsync(async p => { await p.LogMetricAsync(kind, tool, step, projectId, cancellationToken); return true; });

    public Task<GetPhasesResponse> GetPhasesAsync(GetPhasesRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.GetPhasesAsync(request, cancellationToken));

    public Task<GetPhaseFiltersResponse> GetPhaseFiltersAsync(GetPhaseFiltersRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.GetPhaseFiltersAsync(request, cancellationToken));

    public Task<GetSchedulesResponse> GetSchedulesAsync(GetSchedulesRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.GetSchedulesAsync(request, cancellationToken));

    public Task<CheckSchedulesExistResponse> CheckSchedulesExistAsync(CheckSchedulesExistRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.CheckSchedulesExistAsync(request, cancellationToken));

    /// <summary>
    /// This and the grouped-parameters call take no cancellation token, so callers cannot cancel
    /// them.
    /// </summary>
    public Task<GetAllParametersResponse> GetAllParametersAsync(GetAllParametersRequest request) =>
        CallAsync(p => p.GetAllParametersAsync(request));

    public Task<GetGroupedParametersResponse> GetGroupedParametersAsync(GetGroupedParametersRequest request) =>
        CallAsync(p => p.GetGroupedParametersAsync(request));

    public Task<GetBraledorDataOptionsResponse> GetBraledorDataOptionsAsync(GetBraledorDataOptionsRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.GetBraledorDataOptionsAsync(request, cancellationToken));

    public Task<CheckBraledorParameterExistsResponse> CheckBraledorParameterExistsAsync(CheckBraledorParameterExistsRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.CheckBraledorParameterExistsAsync(request, cancellationToken));

    public Task<CreateBraledorParameterResponse> CreateBraledorParameterAsync(CreateBraledorParameterRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.CreateBraledorParameterAsync(request, cancellationToken));

    public Task<GetOpeningsCountResponse> GetOpeningsCountAsync(GetOpeningsCountRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.GetOpeningsCountAsync(request, cancellationToken));

    public Task<RetrieveResponse> RetrieveAsync(RetrieveRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.RetrieveAsync(request, cancellationToken));

    public Task<SavePreferencesResponse> SavePreferencesAsync(SavePreferencesRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.SavePreferencesAsync(request, cancellationToken));

    public Task<LoadPreferencesResponse> LoadPreferencesAsync(LoadPreferencesRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.LoadPreferencesAsync(request, cancellationToken));

    public Task<GetSettingsResponse> GetSettingsAsync(GetSettingsRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.GetSettingsAsync(request, cancellationToken));

    public Task<SaveSettingsResponse> SaveSettingsAsync(SaveSettingsRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.SaveSettingsAsync(request, cancellationToken));

    public Task<GetProjectWarningsResponse> GetProjectWarningsAsync(GetProjectWarningsRequest request, CancellationToken cancellationToken = default) =>
        CallAsync(p => p.GetProjectWarningsAsync(request, cancellationToken));
}
