// Stand-in for Mono.Android's Android.App.PendingIntentFlags: PendingIntent.FLAG_* values.
namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        Mutable = 0x02000000
    }
}
