// Stand-in for Mono.Android's Android.Views.View: a view with its layout size, key and long-press
// handling and system UI flags.
using Rect = Android.Graphics.Rect;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        private IOnLongClickListener _onLongClickListener;

        public int Id { get; set; }

        public int Height { get; set; }

        public ViewGroup Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        /// <summary>
        /// The top view of the window this view is in.
        /// </summary>
        public View RootView => Parent == null ? this : Parent.RootView;

        public ViewTreeObserver ViewTreeObserver => RootView == this ? _viewTreeObserver ??= new ViewTreeObserver() : RootView.ViewTreeObserver;

        private ViewTreeObserver _viewTreeObserver;

        public StatusBarVisibility SystemUiVisibility { get; set; }

        /// <summary>
        /// Raised by the system when its bars show or hide; no system bars exist here.
        /// </summary>
        public event EventHandler<SystemUiVisibilityChangeEventArgs> SystemUiVisibilityChange;

        public event EventHandler<KeyEventArgs> KeyPress;

        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            _onLongClickListener = l;
        }

        /// <summary>
        /// A long press on the view; true when it was consumed.
        /// </summary>
        public bool PerformLongClick()
        {
            return _onLongClickListener?.OnLongClick(this) ?? false;
        }

        /// <summary>
        /// Hands a key event to the view's key handler; true when it was handled.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            var args = new KeyEventArgs(false, e.KeyCode, e);
            KeyPress?.Invoke(this, args);
            return args.Handled;
        }

        /// <summary>
        /// The part of the window not covered by system bars or the keyboard: here the whole view.
        /// </summary>
        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            outRect.Set(0, 0, 0, RootView.Height);
        }

        public void RequestLayout()
        {
            if (LayoutParameters.Height >= 0)
            {
                Height = LayoutParameters.Height;
            }
        }

        public virtual T FindViewById<T>(int id) where T : View
        {
            return Id == id ? this as T : null;
        }

        public interface IOnLongClickListener
        {
            bool OnLongClick(View v);
        }

        public class KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) : EventArgs
        {
            public bool Handled { get; set; } = handled;

            public Keycode KeyCode { get; } = keyCode;

            public KeyEvent Event { get; } = e;
        }

        public class SystemUiVisibilityChangeEventArgs(StatusBarVisibility visibility) : EventArgs
        {
            public StatusBarVisibility Visibility { get; } = visibility;
        }
    }
}
