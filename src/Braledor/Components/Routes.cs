/*
 * Sets up routing for the Blazor UI, with the Router searching the app's own assembly and the UI
 * kit assembly for routable components. A matched route renders through RouteView with MainLayout
 * as its default layout. That RouteView is wrapped in MainErrorBoundary, so a failure while
 * rendering the page or its layout shows the boundary's error view. An unmatched address renders a
 * fixed message inside the same layout, without the boundary.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Braledor.Components.Shared;
using Braledor.Services;
using Braledor.UIKit;
using Braledor.UIKit.Components;
using Braledor.Services.AdvancedRetrieve;

namespace Braledor.Components;

public class Routes : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Routing.Router>(0);
        __builder.AddComponentParameter(1, "AppAssembly", typeof(global::Braledor.MauiProgram).Assembly);
        // Pages in the assembly that holds Button can be navigated to as if they were part of the
        // app.
        __builder.AddComponentParameter(2, "AdditionalAssemblies", new global::System.Reflection.Assembly?[]{
        typeof(global::Braledor.UIKit.Components.Button).Assembly,
        });
        __builder.AddAttribute(3, "Found", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.RouteData>)((routeData) => (__builder2) => {
            __builder2.OpenComponent<Braledor.Components.Shared.MainErrorBoundary>(4);
            __builder2.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.RouteView>(6);
                __builder3.AddComponentParameter(7, "RouteData", routeData);
                __builder3.AddComponentParameter(8, "DefaultLayout", typeof(global::Braledor.Components.Layout.MainLayout));
                __builder3.CloseComponent();
                }
            ));
            __builder2.CloseComponent();
        }
        ));
        // LayoutView is used directly here because there is no route data to pass to a RouteView.
        __builder.AddAttribute(9, "NotFound", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.LayoutView>(10);
            __builder2.AddComponentParameter(11, "Layout", typeof(global::Braledor.Components.Layout.MainLayout));
            __builder2.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddMarkupContent(13, "<h1>Sorry, there\'s nothing at this address.</h1>");
                }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
