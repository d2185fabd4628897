// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package (not served): the platform
// web view handed to the app when it is ready.
namespace Microsoft.AspNetCore.Components.WebView
{
    public class BlazorWebViewInitializedEventArgs : EventArgs
    {
        public Android.Webkit.WebView WebView { get; init; }
    }
}
