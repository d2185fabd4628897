// Stand-in for Mono.Android's Android.Renderscripts.RenderScript: the context the RenderScript
// kernels and allocations belong to. Here the kernels run on the CPU in .NET.
using Android.Content;

namespace Android.Renderscripts
{
    public class RenderScript : Java.Lang.Object
    {
        private RenderScript()
        {
        }

        public static RenderScript Create(Context ctx) => new RenderScript();
    }
}
