// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package (not served): registers the
// Blazor web view. The app's service collection is kept here so a host program that serves the
// components can add the app's services to its own.
namespace Microsoft.Extensions.DependencyInjection
{
    public static class BlazorWebViewServiceCollectionExtensions
    {
        /// <summary>
        /// The collection AddMauiBlazorWebView was last called on.
        /// </summary>
        public static IServiceCollection Services { get; private set; }

        public static IMauiBlazorWebViewBuilder AddMauiBlazorWebView(this IServiceCollection services)
        {
            Services = services;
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
