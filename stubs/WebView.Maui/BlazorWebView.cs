// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui, which NuGet does not serve here. A web
// view host is not rebuilt: this holds the host page and the root components that a page declares,
// and registers the component services of the served WebView package. Nothing is displayed.
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.AspNetCore.Components.WebView.Maui;

/// <summary>
/// A MAUI view that would show HostPage with the RootComponents rendered into it.
/// </summary>
public class BlazorWebView : Microsoft.Maui.Controls.View
{
    public string? HostPage { get; set; }

    public List<RootComponent> RootComponents { get; } = [];
}

/// <summary>
/// A component type rendered at the element that Selector names in the host page.
/// </summary>
public class RootComponent
{
    public string Selector { get; set; } = string.Empty;

    public Type? ComponentType { get; set; }

    public IDictionary<string, object?>? Parameters { get; set; }
}

public static class BlazorWebViewServiceCollectionExtensions
{
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services) => services.AddBlazorWebView();
}
