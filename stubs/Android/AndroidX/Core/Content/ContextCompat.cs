// Stand-in for AndroidX.Core's AndroidX.Core.Content.ContextCompat: permission checks. No permission
// system exists here: every permission counts as granted.
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return Permission.Granted;
        }
    }
}
