// Stand-in for Mono.Android's Android.Content.ActivityFlags: the intent flags the apps set.
namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NewTask = 0x10000000
    }
}
