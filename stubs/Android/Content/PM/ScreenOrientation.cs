// Stand-in for Mono.Android's Android.Content.PM.ScreenOrientation: an activity's screen orientation.
namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5
    }
}
