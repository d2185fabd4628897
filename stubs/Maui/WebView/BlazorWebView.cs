// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package (not served): the view that
// hosts the Blazor app. It holds the host page and root components; a host program reads them and
// serves the components itself.
using Microsoft.AspNetCore.Components.WebView;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
    public class BlazorWebView : View
    {
        /// <summary>
        /// The view is shown by a platform web view from the start, as on a device.
        /// </summary>
        public BlazorWebView()
        {
            Handler = new BlazorWebViewHandler();
        }

        /// <summary>
        /// The page that loads the Blazor app, relative to the app's package files (e.g. wwwroot/index.html).
        /// </summary>
        public string HostPage { get; set; }

        /// <summary>
        /// The components rendered into the host page.
        /// </summary>
        public RootComponentsCollection RootComponents { get; } = new();

        /// <summary>
        /// Raised once the platform web view exists, so the app can set it up.
        /// </summary>
        public event EventHandler<BlazorWebViewInitializedEventArgs> BlazorWebViewInitialized;

        /// <summary>
        /// Called by the host once its web view exists.
        /// </summary>
        public void OnBlazorWebViewInitialized(BlazorWebViewInitializedEventArgs args)
        {
            BlazorWebViewInitialized?.Invoke(this, args);
        }
    }

    /// <summary>
    /// The handler whose platform view is the Android web view.
    /// </summary>
    public class BlazorWebViewHandler : Microsoft.Maui.Handlers.ViewHandler<BlazorWebView, Android.Webkit.WebView>
    {
        public BlazorWebViewHandler() : base(ViewMapper)
        {
        }

        protected override Android.Webkit.WebView CreatePlatformView() => new Android.Webkit.WebView();
    }

    public class RootComponentsCollection : System.Collections.ObjectModel.ObservableCollection<RootComponent>
    {
    }
}
