// Stand-in for Mono.Android's Android.Views.Window: an activity's window, its flags and its top view.
// The top view holds the content area (id Android.Resource.Id.Content).
namespace Android.Views
{
    public class Window
    {
        public Window()
        {
            var decorView = new ViewGroup();
            decorView.AddView(new Android.Widget.FrameLayout { Id = Android.Resource.Id.Content });
            DecorView = decorView;
        }

        public View DecorView { get; }

        /// <summary>
        /// The activity whose window this is; it gets the key events first.
        /// </summary>
        internal Android.App.Activity Owner { get; set; }

        /// <summary>
        /// Delivers a key event as if typed on this window: to the activity's DispatchKeyEvent (or
        /// the top view when the window has no activity). True when it was handled.
        /// </summary>
        public bool InjectInputEvent(KeyEvent e)
        {
            return Owner != null ? Owner.DispatchKeyEvent(e) : DecorView.DispatchKeyEvent(e);
        }

        public WindowManagerFlags Flags { get; private set; }

        public Android.Graphics.Color StatusBarColor { get; private set; }

        public bool DecorFitsSystemWindows { get; private set; } = true;

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }

        public void SetStatusBarColor(Android.Graphics.Color color)
        {
            StatusBarColor = color;
        }

        public void SetDecorFitsSystemWindows(bool decorFitsSystemWindows)
        {
            DecorFitsSystemWindows = decorFitsSystemWindows;
        }
    }
}
