// Stand-in for Mono.Android's Android.Content.ReceiverFlags: Context.RECEIVER_* values.
namespace Android.Content
{
    [Flags]
    public enum ReceiverFlags
    {
        Exported = 0x2,
        NotExported = 0x4
    }
}
