/*
 * Builds the MAUI app by registering the app class, fonts, the Blazor web view and the app's
 * services. It then installs process-wide handlers for unhandled exceptions and for unobserved
 * task exceptions.
 */
using System.Linq;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.Logging;

using Braledor.Services;
using Braledor.UIKit;
using Braledor.Services.AdvancedRetrieve;

using Microsoft.Maui.LifecycleEvents;
using Microsoft.Maui.Controls.PlatformConfiguration.WindowsSpecific;
using Microsoft.Win32;
using Microsoft.Maui.Networking;

namespace Braledor;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
        .UseMauiApp<App>()
        .ConfigureFonts(fonts =>
        {
            fonts.AddFont("WorkSans-Regular.ttf", "WorkSansRegular");
            fonts.AddFont("WorkSans-SemiBold.ttf", "WorkSansSemiBold");
            fonts.AddFont("WorkSans-Medium.ttf", "WorkSansMedium");            
        });

        builder.Services.AddMauiBlazorWebView();

        builder.Services.AddScoped<BraledorJsInterop>();
        // The connectivity instance that is current at startup is shared for the app's whole
        // lifetime.
        builder.Services.AddSingleton<IConnectivity>(Connectivity.Current);

        builder.Services.AddSingleton<BraledorUiService>();

        builder.Services.AddSingleton<AdvancedRetrieveDataSourceManager>();

        bool useDemoProvider = false;
        // GetCommandLineArgs includes the program path as its first entry, so any entry equal to
        // "demo", ignoring case, turns on the demo provider.
        if (Environment.GetCommandLineArgs().Any(a => a.Equals("demo", StringComparison.OrdinalIgnoreCase)))
        {
            useDemoProvider = true;
        }

        // This factory captures the flag and hands the service the singleton data source manager;
        // the factory runs when the service is first requested.
        builder.Services.AddSingleton<IAdvancedRetrieveService>(sp =>
            new AdvancedRetrieveService(sp.GetRequiredService<AdvancedRetrieveDataSourceManager>(), useDemoProvider));

        builder.Services.AddSingleton<AdvancedRetrieveStateService>();

        AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
        {
            // Falls back to a fixed text when the thrown object is not an Exception.
            string exceptionMessage = (e.ExceptionObject as Exception)?.Message ?? "An unknown error occurred.";
            // The alert is posted to the UI dispatcher because this handler can run on any thread;
            // nothing is shown if there is no current application or if the first window has no
            // page.
            Microsoft.Maui.Controls.Application.Current?.Dispatcher.Dispatch(async () =>
            {
                var currentPage = Microsoft.Maui.Controls.Application.Current?.Windows[0].Page;
                if (currentPage != null)
                {
                    await currentPage.DisplayAlert("Unexpected Error", $"An error occurred: {exceptionMessage}", "OK");
                }
            });
        };

        // Marking the exception observed stops the runtime from escalating an unobserved faulted
        // task; its message goes to standard error so the failure is not lost.
        TaskScheduler.UnobservedTaskException += (sender, e) =>
        {
            e.SetObserved(); // Prevents the app from crashing

            // A failure while writing to standard error is swallowed so that the handler itself
            // does not throw.
            try
            {
                Console.Error.WriteLine($"Unobserved task exception: {e.Exception?.Message}");
            }
            catch (Exception)
            {
            }
        };

        return builder.Build();
    }
}
