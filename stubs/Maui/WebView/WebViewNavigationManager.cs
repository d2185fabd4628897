// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package (not served): the web view's
// NavigationManager, at the address the Android web view serves the app from. The app's pages are served by
// a host's own Blazor runtime; this one only lets the app's services that take a NavigationManager (MudBlazor's
// snackbar listens to its location changes) be built from the app's provider.
namespace Microsoft.AspNetCore.Components.WebView.Maui
{
    internal class WebViewNavigationManager : NavigationManager
    {
        private const string AppOrigin = "https://0.0.0.0/";

        public WebViewNavigationManager()
        {
            Initialize(AppOrigin, AppOrigin);
        }
    }
}
