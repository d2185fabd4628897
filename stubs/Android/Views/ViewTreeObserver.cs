// Stand-in for Mono.Android's Android.Views.ViewTreeObserver: tells listeners when a window's views
// have been laid out.
namespace Android.Views
{
    public class ViewTreeObserver
    {
        public event EventHandler GlobalLayout;

        /// <summary>
        /// Raised by the window after each layout pass.
        /// </summary>
        public void DispatchOnGlobalLayout()
        {
            GlobalLayout?.Invoke(this, EventArgs.Empty);
        }
    }
}
