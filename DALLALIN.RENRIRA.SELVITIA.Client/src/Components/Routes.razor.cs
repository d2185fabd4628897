/*
 * Root router. It discovers routable components in the MauiProgram assembly and, for a matched
 * route, renders it through RouteView with MainLayout as the default layout. It then adds
 * FocusOnNavigate so focus moves to the first h1 after navigation.
 */
#pragma warning disable 1591

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components
{
    public class Routes : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Builds the Found content for each matched RouteData. The same route data goes to
            // both the view and the focus component.
            RenderFragment<RouteData> found = routeData => content =>
            {
                content.OpenComponent<RouteView>(3);
                content.AddComponentParameter(4, "RouteData", routeData);
                content.AddComponentParameter(5, "DefaultLayout", typeof(Layout.MainLayout));
                content.CloseComponent();
                content.AddMarkupContent(6, "\r\n        ");
                content.OpenComponent<FocusOnNavigate>(7);
                content.AddComponentParameter(8, "RouteData", routeData);
                content.AddComponentParameter(9, "Selector", "h1");
                content.CloseComponent();
            };

            builder.OpenComponent<Router>(0);
            builder.AddComponentParameter(1, "AppAssembly", typeof(MauiProgram).Assembly);
            builder.AddAttribute(2, "Found", found);
            builder.CloseComponent();
        }
    }
}
