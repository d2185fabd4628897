// Stand-in for Mono.Android's Android.App.Presentation: a dialog shown on a second display (the
// customer-facing screen); no second display is attached here.
namespace Android.App
{
    public class Presentation : Java.Lang.Object
    {
    }
}
