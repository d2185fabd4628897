// Stand-in for Mono.Android's Android.Graphics.Color: an ARGB colour.
namespace Android.Graphics
{
    public readonly struct Color(int argb)
    {
        public static Color Transparent => new Color(0);

        public int ToArgb() => argb;
    }
}
