// Stand-in for Mono.Android's Android.Content.PM.Permission: whether a permission is granted.
namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}
