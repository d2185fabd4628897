// Stand-in for Mono.Android's Android.Renderscripts.ScriptIntrinsicYuvToRGB: converts an NV21 camera
// frame into RGBA pixels.
namespace Android.Renderscripts
{
    public class ScriptIntrinsicYuvToRGB : Java.Lang.Object
    {
        private Allocation _input;

        private ScriptIntrinsicYuvToRGB()
        {
        }

        public static ScriptIntrinsicYuvToRGB Create(RenderScript rs, Element e) => new ScriptIntrinsicYuvToRGB();

        public void SetInput(Allocation ain)
        {
            _input = ain;
        }

        /// <summary>
        /// Converts the input (NV21: a Y plane, then interleaved V and U at half resolution) into
        /// aout, whose X and Y give the frame size.
        /// </summary>
        public void ForEach(Allocation aout)
        {
            int width = aout.Type.X, height = aout.Type.Y;
            byte[] yuv = _input.Data, rgba = aout.Data;
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    int y = yuv[j * width + i];
                    int uv = width * height + (j / 2) * width + (i & ~1);
                    int v = yuv[uv] - 128, u = yuv[uv + 1] - 128;
                    int o = (j * width + i) * 4;
                    rgba[o] = Clamp(y + 1.402 * v);
                    rgba[o + 1] = Clamp(y - 0.344 * u - 0.714 * v);
                    rgba[o + 2] = Clamp(y + 1.772 * u);
                    rgba[o + 3] = 255;
                }
            }
        }

        private static byte Clamp(double value) => (byte)Math.Clamp((int)value, 0, 255);
    }
}
