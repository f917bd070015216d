/*
 * Defines the asynchronous data-access contract for advanced retrieval as eighteen operations.
 * Each one except LogMetricAsync takes its own request object and an optional cancellation token
 * and returns a task of the matching response type. LogMetricAsync takes loose strings and a
 * project id and returns a bare Task. The contract fixes no call order and no shared state; those
 * rest on whichever class implements it.
 */
using System.Threading;
using System.Threading.Tasks;
using Braledor.Services.AdvancedRetrieve.DTOs;

namespace Braledor.Services.AdvancedRetrieve.DataProviders;

public interface IAdvancedRetrieveDataProvider
{
    /// <summary>
    /// Request and response types pair one to one per operation, so adding an operation means
    /// adding both DTOs and this member, and every implementer must then supply it.
    /// </summary>
    Task<GetProjectsResponse> GetProjectsAsync(
        GetProjectsRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// No result value comes back, so completion of the awaited task is the only signal a caller
    /// gets; kind, tool and step are free-form strings with no enum constraining them.
    /// </summary>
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

    /// <summary>
    /// Existence checks return a response object rather than a bool, so any existence flag and
    /// extra detail live on that DTO.
    /// </summary>
    Task<CheckSchedulesExistResponse> CheckSchedulesExistAsync(
        CheckSchedulesExistRequest request,
        CancellationToken cancellationToken = default);

    Task<GetAllParametersResponse> GetAllParametersAsync(
        GetAllParametersRequest request,
        CancellationToken cancellationToken = default);

    Task<GetGroupedParametersResponse> GetGroupedParametersAsync(
        GetGroupedParametersRequest request,
        CancellationToken cancellationToken = default);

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
}
