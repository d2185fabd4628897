// Stand-in for Mono.Android's Java.Nio.ByteBuffer: bytes handed to a Java call, here pixel data
// for Bitmap.CopyPixelsFromBuffer.
namespace Java.Nio
{
    public sealed class ByteBuffer : Java.Lang.Object
    {
        private ByteBuffer(byte[] array)
        {
            Array = array;
        }

        public byte[] Array { get; }

        /// <summary>
        /// A buffer over array itself (no copy).
        /// </summary>
        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array);
    }
}
