// Stand-in for AndroidX.Core's AndroidX.Core.View.ViewCompat: the insets controller of a window's view.
namespace AndroidX.Core.View
{
    public static class ViewCompat
    {
        public static WindowInsetsControllerCompat GetWindowInsetsController(Android.Views.View view)
        {
            return new WindowInsetsControllerCompat();
        }
    }
}
