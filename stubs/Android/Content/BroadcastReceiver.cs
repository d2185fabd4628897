// Stand-in for Mono.Android's Android.Content.BroadcastReceiver: receives the broadcasts matching the
// filter it was registered with (Context.RegisterReceiver).
namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}
