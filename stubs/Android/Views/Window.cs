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
