/*
 * Gives callers the same eighteen retrieval operations as IAdvancedRetrieveDataProvider, plus a
 * switchable data source and a busy signal for UI feedback. Request and response types are shared
 * with the provider, so an implementation can pass them through without mapping. Two parameter
 * calls here take no cancellation token, although the provider accepts one for both. Callers that
 * want a loading indicator can read IsBusy or subscribe to BusyStateChanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Braledor.Services.AdvancedRetrieve.DataProviders;
using Braledor.Services.AdvancedRetrieve.DTOs;

namespace Braledor.Services.AdvancedRetrieve;

public interface IAdvancedRetrieveService
{
    Task<GetProjectsResponse> GetProjectsAsync(
        GetProjectsRequest request,
        CancellationToken cancellationToken = default);

    Task LogMetricAsync(
        string kind,
        string tool,
        string step,
        long projectId,
        CancellationToken cancellationToken = default);

    Task<GetPhasesResponse> GetPhasesAsync(
        GetPhasesRequest request,
        CancellationToken cancellationToken = default);

    Task<GetPhaseFiltersResponse> GetPhaseFiltersAsync(
        GetPhaseFiltersRequest request,
        CancellationToken cancellationToken = default);

    Task<GetSchedulesResponse> GetSchedulesAsync(
        GetSchedulesRequest request,
        CancellationToken cancellationToken = default);

    Task<CheckSchedulesExistResponse> CheckSchedulesExistAsync(
        CheckSchedulesExistRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Unlike the provider's counterpart, this takes no cancellation token, so a caller cannot
    /// cancel it through this interface, and an implementation that forwards to the provider has no
    /// caller token to pass on.
    /// </summary>
    Task<GetAllParametersResponse> GetAllParametersAsync(
        GetAllParametersRequest request);

    /// <summary>
    /// Likewise takes no cancellation token, unlike the provider member of the same name.
    /// </summary>
    Task<GetGroupedParametersResponse> GetGroupedParametersAsync(
        GetGroupedParametersRequest request);

    Task<GetBraledorDataOptionsResponse> GetBraledorDataOptionsAsync(
        GetBraledorDataOptionsRequest request,
        CancellationToken cancellationToken = default);

    Task<CheckBraledorParameterExistsResponse> CheckBraledorParameterExistsAsync(
        CheckBraledorParameterExistsRequest request,
        CancellationToken cancellationToken = default);

    Task<CreateBraledorParameterResponse> CreateBraledorParameterAsync(
        CreateBraledorParameterRequest request,
        CancellationToken cancellationToken = default);

    Task<GetOpeningsCountResponse> GetOpeningsCountAsync(
        GetOpeningsCountRequest request,
        CancellationToken cancellationToken = default);

    Task<RetrieveResponse> RetrieveAsync(
        RetrieveRequest request,
        CancellationToken cancellationToken = default);

    Task<SavePreferencesResponse> SavePreferencesAsync(
        SavePreferencesRequest request,
        CancellationToken cancellationToken = default);

    Task<LoadPreferencesResponse> LoadPreferencesAsync(
        LoadPreferencesRequest request,
        CancellationToken cancellationToken = default);

    Task<GetSettingsResponse> GetSettingsAsync(
        GetSettingsRequest request,
        CancellationToken cancellationToken = default);

    Task<SaveSettingsResponse> SaveSettingsAsync(
        SaveSettingsRequest request,
        CancellationToken cancellationToken = default);

    Task<GetProjectWarningsResponse> GetProjectWarningsAsync(
        GetProjectWarningsRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the data source as a plain string; this contract fixes no set of allowed values.
    /// </summary>
    string GetCurrentDataSource();

    /// <summary>
    /// Accepts any string; whether it is validated, and whether it affects requests already in
    /// flight, is left to the implementation.
    /// </summary>
    void SetDataSource(string dataSource);

    /// <summary>
    /// Raised with true when the service starts awaiting data, false when it
    /// completes (success or failure). Use this to display a loading overlay.
    /// </summary>
    event Action<bool> BusyStateChanged;

    /// <summary>
    /// True while any request is in flight.
    /// </summary>
    bool IsBusy { get; }
}
