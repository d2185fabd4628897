// Stand-in for AndroidX.Core's AndroidX.Core.App.ActivityCompat: runtime permission requests. No
// permission system exists here, so there is nothing to ask.
using Android.App;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
        }
    }
}
