// Starts the Braledor app's UI in a browser: MauiProgram builds the app as on Windows (so the "demo"
// argument reaches its own check), and its services render Routes with Blazor Server on Kestrel.
using Braledor;
using Braledor.Services;
using Braledor.Services.AdvancedRetrieve;
using Braledor.UIKit;
using BraledorWeb;

var mauiApp = MauiProgram.CreateMauiApp();

var builder = WebApplication.CreateBuilder(args);
// The stylesheet and the Blazor script are served from where the build keeps them, in any environment.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddSingleton(mauiApp.Services.GetRequiredService<BraledorUiService>());
builder.Services.AddSingleton(mauiApp.Services.GetRequiredService<IAdvancedRetrieveService>());
builder.Services.AddSingleton(mauiApp.Services.GetRequiredService<AdvancedRetrieveStateService>());
builder.Services.AddScoped<BraledorJsInterop>();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<HostPage>()
    .AddAdditionalAssemblies(typeof(MauiProgram).Assembly)
    .AddInteractiveServerRenderMode();
app.Run();
