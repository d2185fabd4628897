// Stand-in for the Android-only members of MAUI's Microsoft.Maui.ApplicationModel.Platform: the
// application context and the activity that Essentials use.
using Android.App;
using Android.Content;
using Android.OS;

namespace Microsoft.Maui.ApplicationModel
{
    public static class PlatformExtensions
    {
        extension(Platform)
        {
            /// <summary>
            /// The application context.
            /// </summary>
            public static Context AppContext => Android.App.Application.Context;

            /// <summary>
            /// The activity shown now; set by Init.
            /// </summary>
            public static Activity CurrentActivity => _currentActivity;

            /// <summary>
            /// Called by an activity's OnCreate so Essentials know the activity shown.
            /// </summary>
            public static void Init(Activity activity, Bundle bundle)
            {
                _currentActivity = activity;
            }
        }

        private static Activity _currentActivity;
    }
}
