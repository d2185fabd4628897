// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package (not served): registers the
// Blazor web view and the web view's own services that the app's services are built with. The app's
// service collection is kept here so a host program that serves the components can add the app's
// services to its own (leaving out the web view's: it has its own Blazor runtime).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class BlazorWebViewServiceCollectionExtensions
    {
        /// <summary>
        /// The collection AddMauiBlazorWebView was last called on.
        /// </summary>
        public static IServiceCollection Services { get; private set; }

        /// <summary>
        /// The web view's own services (a service of the app that needs navigation, such as MudBlazor's
        /// snackbar, builds with them from the app's provider, as under MAUI).
        /// </summary>
        public static IReadOnlyList<ServiceDescriptor> WebViewServices { get; } = [ServiceDescriptor.Scoped<NavigationManager, WebViewNavigationManager>()];

        public static IMauiBlazorWebViewBuilder AddMauiBlazorWebView(this IServiceCollection services)
        {
            Services = services;
            services.TryAdd(WebViewServices);
            return new MauiBlazorWebViewBuilder(services);
        }

        private class MauiBlazorWebViewBuilder(IServiceCollection services) : IMauiBlazorWebViewBuilder
        {
            public IServiceCollection Services { get; } = services;
        }
    }

    public interface IMauiBlazorWebViewBuilder
    {
        IServiceCollection Services { get; }
    }
}
