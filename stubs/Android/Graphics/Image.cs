// Stand-in for Mono.Android's Android.Graphics.Image: a frame from a camera or image reader. The apps
// only name the type (an alias); none is ever made here.
namespace Android.Graphics
{
    public abstract class Image : Java.Lang.Object
    {
    }
}
