// Stand-in for the Braledor add-in's endpoint, which runs inside Revit and owns the building model.
// Revit is not rebuilt: this answers the app's requests on loopback by handing each one to the demo
// provider's sample model. Start it with: dotnet run --project stubs/RevitAddin -- --urls http://127.0.0.1:5180
using System.Text.Json;
using Braledor.Services.AdvancedRetrieve.DataProviders;

public static class RevitAddinEndpoint
{
    /// <summary>
    /// POST /{method} with the method's arguments as a JSON object, named as the provider names
    /// them; answers with the awaited result as JSON. Requests are taken one at a time, as Revit
    /// runs add-in calls on its one API thread.
    /// </summary>
    public static WebApplication Create(string[] args, IAdvancedRetrieveDataProvider provider)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var apiThread = new SemaphoreSlim(1);

        app.MapPost("/{method}", async (string method, HttpRequest request) =>
        {
            var call = typeof(IAdvancedRetrieveDataProvider).GetMethod(method);
            if (call == null) return Results.NotFound();

            using var body = await JsonDocument.ParseAsync(request.Body);
            var arguments = call.GetParameters().Select(p => p.ParameterType == typeof(CancellationToken)
                ? CancellationToken.None
                : body.RootElement.GetProperty(p.Name!).Deserialize(p.ParameterType, JsonSerializerOptions.Web)).ToArray();

            await apiThread.WaitAsync();
            try
            {
                var task = (Task)call.Invoke(provider, arguments)!;
                await task;
                return Results.Json(call.ReturnType.GetProperty("Result")?.GetValue(task), JsonSerializerOptions.Web);
            }
            finally
            {
                apiThread.Release();
            }
        });

        return app;
    }
}
