// Stand-in for the CommunityToolkit.Maui package (not served): the Popup the apps derive from
// (XAML toolkit:Popup), shown with ShowPopupAsync and ended with Close.
using CommunityToolkit.Maui.Core;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui.Views
{
    [ContentProperty(nameof(Content))]
    public class Popup : Element
    {
        private TaskCompletionSource<object?> _result = new();

        /// <summary>
        /// The popup's view.
        /// </summary>
        public View? Content { get; set; }

        /// <summary>
        /// The popup's background colour.
        /// </summary>
        public Color? Color { get; set; }

        /// <summary>
        /// The popup's size in device-independent units.
        /// </summary>
        public Size Size { get; set; }

        /// <summary>
        /// Ends when the popup closes, with the value given to Close.
        /// </summary>
        public Task<object?> Result => _result.Task;

        public event EventHandler<PopupOpenedEventArgs>? Opened;

        public event EventHandler<PopupClosedEventArgs>? Closed;

        /// <summary>
        /// Closes the popup; result is what ShowPopupAsync returns.
        /// </summary>
        public void Close(object? result = null)
        {
            if (_result.TrySetResult(result))
            {
                Closed?.Invoke(this, new PopupClosedEventArgs(result, false));
            }
        }

        internal void OnOpened()
        {
            _result = new TaskCompletionSource<object?>();
            Opened?.Invoke(this, PopupOpenedEventArgs.Empty);
        }
    }
}
