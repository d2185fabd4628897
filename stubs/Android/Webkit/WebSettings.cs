// Stand-in for Mono.Android's Android.Webkit.WebSettings: a web view's settings.
namespace Android.Webkit
{
    public class WebSettings
    {
        /// <summary>
        /// The browser's user agent; the host program sets the one of the browser it serves.
        /// </summary>
        public string UserAgentString { get; set; } = string.Empty;

        public int TextZoom { get; set; } = 100;

        public bool AllowFileAccess { get; set; }

        public bool AllowUniversalAccessFromFileURLs { get; set; }

        public bool AllowFileAccessFromFileURLs { get; set; }
    }
}
