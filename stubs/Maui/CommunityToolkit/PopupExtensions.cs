// Stand-in for the CommunityToolkit.Maui package (not served): shows a Popup over a page.
namespace CommunityToolkit.Maui.Views
{
    public static class PopupExtensions
    {
        /// <summary>
        /// Shows the popup over the page and waits until it is closed; returns the value given to Close.
        /// </summary>
        public static async Task<object?> ShowPopupAsync(this Page page, Popup popup, CancellationToken token = default)
        {
            popup.OnOpened();
            using (token.Register(() => popup.Close()))
            {
                return await popup.Result;
            }
        }
    }
}
