// Stand-in for Mono.Android's Android.Graphics.ImageFormatType: image pixel formats (ImageFormat.*).
namespace Android.Graphics
{
    public enum ImageFormatType
    {
        Nv21 = 17
    }
}
