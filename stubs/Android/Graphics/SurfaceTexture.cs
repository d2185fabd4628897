// Stand-in for Mono.Android's Android.Graphics.SurfaceTexture: an off-screen target for camera
// preview frames, named by an OpenGL texture id.
namespace Android.Graphics
{
    public class SurfaceTexture : Java.Lang.Object
    {
        public SurfaceTexture(int texName)
        {
            TexName = texName;
        }

        public int TexName { get; }
    }
}
