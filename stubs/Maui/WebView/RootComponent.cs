// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package (not served): one component
// rendered into the host page at a CSS selector.
namespace Microsoft.AspNetCore.Components.WebView.Maui
{
    public class RootComponent
    {
        /// <summary>
        /// The CSS selector of the element the component is rendered into (e.g. #app).
        /// </summary>
        public string Selector { get; set; }

        public Type ComponentType { get; set; }

        public IDictionary<string, object> Parameters { get; set; }
    }
}
