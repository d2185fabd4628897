// Stand-in for Mono.Android's Android.Views.SystemUiFlags: system UI visibility flags.
namespace Android.Views
{
    [Flags]
    public enum SystemUiFlags
    {
        Fullscreen = 0x4,
        LayoutStable = 0x100,
        LayoutFullscreen = 0x400,
        ImmersiveSticky = 0x1000
    }
}
