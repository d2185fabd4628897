// Stand-in for MAUI's Android-only Microsoft.Maui.MauiAppCompatActivity: the activity that shows
// the MAUI app's window.
using Android.OS;

namespace Microsoft.Maui
{
    public class MauiAppCompatActivity : Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(new Android.Views.View());
        }
    }
}
