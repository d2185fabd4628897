// Stand-in for Mono.Android's Android.Graphics.Bitmap: an image in memory, 4 bytes a pixel in
// ARGB_8888's memory order (R, G, B, A), that can be compressed to PNG.
using System.Buffers.Binary;
using System.IO.Compression;
using System.IO.Hashing;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        private Bitmap(int width, int height, byte[] rgba)
        {
            Width = width;
            Height = height;
            Rgba = rgba;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// The pixels, row by row, R, G, B, A.
        /// </summary>
        internal byte[] Rgba { get; }

        /// <summary>
        /// A new bitmap of that size, every pixel transparent black.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height, new byte[width * height * 4]);
        }

        internal static Bitmap FromRgba(int width, int height, byte[] rgba) => new Bitmap(width, height, rgba);

        /// <summary>
        /// The colour at (x, y) as an ARGB int.
        /// </summary>
        public int GetPixel(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height)
            {
                throw new Java.Lang.IllegalArgumentException("x must be < bitmap.width() and y must be < bitmap.height()");
            }
            int i = (y * Width + x) * 4;
            return (Rgba[i + 3] << 24) | (Rgba[i] << 16) | (Rgba[i + 1] << 8) | Rgba[i + 2];
        }

        /// <summary>
        /// Overwrites the pixels with the buffer's bytes, taken in the bitmap's own memory order.
        /// </summary>
        public void CopyPixelsFromBuffer(Java.Nio.ByteBuffer src)
        {
            if (src.Array.Length < Rgba.Length)
            {
                throw new Java.Lang.RuntimeException("Buffer not large enough for pixels");
            }
            Buffer.BlockCopy(src.Array, 0, Rgba, 0, Rgba.Length);
        }

        /// <summary>
        /// Writes the bitmap to stream in format; false when the format cannot be written here
        /// (only PNG can). PNG is lossless, so quality is not used.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (format != CompressFormat.Png)
            {
                return false;
            }
            stream.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, Width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Height);
            header[8] = 8; // bit depth
            header[9] = 6; // colour type: RGBA
            WriteChunk(stream, "IHDR", header);
            using (var data = new MemoryStream())
            {
                using (var zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
                {
                    for (int y = 0; y < Height; y++)
                    {
                        zlib.WriteByte(0); // filter: none
                        zlib.Write(Rgba, y * Width * 4, Width * 4);
                    }
                }
                WriteChunk(stream, "IDAT", data.ToArray());
            }
            WriteChunk(stream, "IEND", Array.Empty<byte>());
            return true;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var typeAndData = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            data.CopyTo(typeAndData, 4);
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            stream.Write(number);
            stream.Write(typeAndData);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc32.HashToUInt32(typeAndData));
            stream.Write(number);
        }

        /// <summary>
        /// How a bitmap keeps its pixels; only ARGB_8888 is used.
        /// </summary>
        public sealed class Config : Java.Lang.Object
        {
            private Config()
            {
            }

            public static Config Argb8888 { get; } = new Config();
        }

        /// <summary>
        /// The formats Compress writes.
        /// </summary>
        public sealed class CompressFormat : Java.Lang.Object
        {
            private CompressFormat()
            {
            }

            public static CompressFormat Png { get; } = new CompressFormat();

            public static CompressFormat Jpeg { get; } = new CompressFormat();
        }
    }
}
