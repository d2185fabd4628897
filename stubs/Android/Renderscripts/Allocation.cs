// Stand-in for Mono.Android's Android.Renderscripts.Allocation: memory a RenderScript kernel reads or
// writes, copied from bytes and to a Bitmap.
using Android.Graphics;

namespace Android.Renderscripts
{
    public class Allocation : Java.Lang.Object
    {
        private Allocation(Type type)
        {
            Type = type;
            Data = new byte[type.Count * type.Element.BytesPerCell];
        }

        public Type Type { get; }

        internal byte[] Data { get; }

        public static Allocation CreateTyped(RenderScript rs, Type type, AllocationUsage usage) => new Allocation(type);

        public void CopyFrom(byte[] d)
        {
            Buffer.BlockCopy(d, 0, Data, 0, Math.Min(d.Length, Data.Length));
        }

        /// <summary>
        /// Copies the cells into the bitmap's pixels; sizes must match.
        /// </summary>
        public void CopyTo(Bitmap b)
        {
            if (b.Rgba.Length != Data.Length)
            {
                throw new Java.Lang.IllegalArgumentException("Cannot update allocation from bitmap, sizes mismatch");
            }
            Buffer.BlockCopy(Data, 0, b.Rgba, 0, Data.Length);
        }
    }
}
