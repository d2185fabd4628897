// Stand-in for Mono.Android's Android.App.Activity: one screen with its window and life-cycle calls.
using Android.Content;
using Android.OS;
using Android.Views;
using View = Android.Views.View;
using Window = Android.Views.Window;

namespace Android.App
{
    public class Activity : Context
    {
        public Activity()
        {
            Window = new Window { Owner = this };
        }

        public Window Window { get; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Hands a key event to the window's views; true when one of them handled it.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            return Window.DecorView.DispatchKeyEvent(e);
        }

        /// <summary>
        /// Puts the view into the window's content area (id Android.Resource.Id.Content).
        /// </summary>
        public void SetContentView(View view)
        {
            var content = FindViewById<ViewGroup>(Resource.Id.Content);
            content.RemoveAllViews();
            content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Window.DecorView.FindViewById<T>(id);
        }
    }
}
