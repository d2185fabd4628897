// Stand-in for Mono.Android's Android.Views.Display: a screen the device drives; only the main
// screen exists here.
namespace Android.Views
{
    public class Display : Java.Lang.Object
    {
    }
}
