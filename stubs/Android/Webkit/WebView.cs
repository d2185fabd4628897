// Stand-in for Mono.Android's Android.Webkit.WebView: the platform web view and its settings.
using View = Android.Views.View;

namespace Android.Webkit
{
    public class WebView : View
    {
        public WebSettings Settings { get; } = new WebSettings();
    }
}
