/*
 * Turns each provider call into an HTTP POST whose path is the calling method's name and whose
 * body is an anonymous object naming the arguments. The response body is read back as the call's
 * DTO. PostAsync takes the method name through CallerMemberName and hands it to SendAsync.
 * SendAsync reads the endpoint address, posts, and throws on a non-success status. LogMetricAsync
 * calls SendAsync directly because no body comes back. All calls share one static HttpClient.
 */
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using Braledor.Services.AdvancedRetrieve.DataProviders;
using Braledor.Services.AdvancedRetrieve.DTOs;

namespace Braledor.Services.Infrastructure;

/// <summary>
/// The "Revit" data source: the Braledor add-in inside Revit owns the model, so each call is posted
/// as JSON to the add-in's endpoint, at {endpoint}/{method name}, with the arguments named as the
/// method names them, and the response DTO is read back.
/// </summary>
public class RevitAddinDataProvider : IAdvancedRetrieveDataProvider
{
    /// <summary>
    /// The environment variable that holds the endpoint's address; the add-in sets it when it
    /// starts the app.
    /// </summary>
    public const string EndpointVariable = "BRALEDOR_ADDIN_URL";

    /// <summary>
    /// One client shared by every instance and call, rather than a new one per request.
    /// </summary>
    private static readonly HttpClient http = new();

    private static async Task<HttpResponseMessage> SendAsync(object arguments, CancellationToken cancellationToken, string method)
    {
        // Read on every call, so the variable can be set or changed after the provider is built.
        var endpoint = Environment.GetEnvironmentVariable(EndpointVariable);
        if (string.IsNullOrWhiteSpace(endpoint))
        {
            // Thrown before any request is sent.
            throw new InvalidOperationException($"{EndpointVariable} does not name the Braledor add-in's endpoint.");
        }

        // Trailing slashes are trimmed, so an address with or without a final '/' yields the same
        // path, such as {endpoint}/GetPhasesAsync.
        var response = await http.PostAsJsonAsync($"{endpoint.TrimEnd('/')}/{method}", arguments, cancellationToken);
        // A non-success status throws HttpRequestException; on success the same message is
        // returned for reading.
        return response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// CallerMemberName fills in method with the wrapper's own name, so renaming an interface
    /// method changes the path the add-in must serve.
    /// </summary>
    private static async Task<T> PostAsync<T>(object arguments, CancellationToken cancellationToken, [CallerMemberName] string method = "")
    {
        // Disposed once the body has been read.
        using var response = await SendAsync(arguments, cancellationToken, method);
        // System.Net.Http.Json reads with web defaults, so camelCase property names bind.
        return (await response.Content.ReadFromJsonAsync<T>(cancellationToken))!;
    }

    /// <summary>
    /// The anonymous object serialises as a JSON object with one "request" property, named as the
    /// method's parameter is named.
    /// </summary>
    public Task<GetProjectsResponse> GetProjectsAsync(GetProjectsRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetProjectsResponse>(new { request }, cancellationToken);

    /// <summary>
    /// The add-in answers a metric with an empty body, so nothing is read back.
    /// </summary>
    public async Task LogMetricAsync(string kind, string tool, string step, long projectId, CancellationToken cancellationToken = default) =>
        (await SendAsync(new { kind, tool, step, projectId }, cancellationToken, nameof(LogMetricAsync))).Dispose();

    public Task<GetPhasesResponse> GetPhasesAsync(GetPhasesRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetPhasesResponse>(new { request }, cancellationToken);

    public Task<GetPhaseFiltersResponse> GetPhaseFiltersAsync(GetPhaseFiltersRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetPhaseFiltersResponse>(new { request }, cancellationToken);

    public Task<GetSchedulesResponse> GetSchedulesAsync(GetSchedulesRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetSchedulesResponse>(new { request }, cancellationToken);

    public Task<CheckSchedulesExistResponse> CheckSchedulesExistAsync(CheckSchedulesExistRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<CheckSchedulesExistResponse>(new { request }, cancellationToken);

    public Task<GetAllParametersResponse> GetAllParametersAsync(GetAllParametersRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetAllParametersResponse>(new { request }, cancellationToken);

    public Task<GetGroupedParametersResponse> GetGroupedParametersAsync(GetGroupedParametersRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetGroupedParametersResponse>(new { request }, cancellationToken);

    public Task<GetBraledorDataOptionsResponse> GetBraledorDataOptionsAsync(GetBraledorDataOptionsRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetBraledorDataOptionsResponse>(new { request }, cancellationToken);

    public Task<CheckBraledorParameterExistsResponse> CheckBraledorParameterExistsAsync(CheckBraledorParameterExistsRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<CheckBraledorParameterExistsResponse>(new { request }, cancellationToken);

    public Task<CreateBraledorParameterResponse> CreateBraledorParameterAsync(CreateBraledorParameterRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<CreateBraledorParameterResponse>(new { request }, cancellationToken);

    public Task<GetOpeningsCountResponse> GetOpeningsCountAsync(GetOpeningsCountRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetOpeningsCountResponse>(new { request }, cancellationToken);

    /// <summary>
    /// Failures within the retrieve come back in the response's Result; transport and status errors
    /// throw instead.
    /// </summary>
    public Task<RetrieveResponse> RetrieveAsync(RetrieveRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<RetrieveResponse>(new { request }, cancellationToken);

    public Task<SavePreferencesResponse> SavePreferencesAsync(SavePreferencesRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<SavePreferencesResponse>(new { request }, cancellationToken);

    public Task<LoadPreferencesResponse> LoadPreferencesAsync(LoadPreferencesRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<LoadPreferencesResponse>(new { request }, cancellationToken);

    public Task<GetSettingsResponse> GetSettingsAsync(GetSettingsRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetSettingsResponse>(new { request }, cancellationToken);

    public Task<SaveSettingsResponse> SaveSettingsAsync(SaveSettingsRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<SaveSettingsResponse>(new { request }, cancellationToken);

    public Task<GetProjectWarningsResponse> GetProjectWarningsAsync(GetProjectWarningsRequest request, CancellationToken cancellationToken = default) =>
        PostAsync<GetProjectWarningsResponse>(new { request }, cancellationToken);
}
