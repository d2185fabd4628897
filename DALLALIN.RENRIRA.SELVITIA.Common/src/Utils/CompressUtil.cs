/*
 * Gzip compression of strings and byte arrays. CompressString goes UTF-8, gzip, Base64, and
 * UnCompressString reverses those steps; the byte methods skip the text and Base64 layers.
 */
using System.IO.Compression;
using System.Text;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 字符串压缩：UTF8 -> gzip -> Base64
    /// </summary>
    public static class CompressUtil
    {
        public static string CompressString(string str)
        {
            // Null is treated as empty, which still compresses to a non-empty gzip header in
            // Base64.
            var bytes = Encoding.UTF8.GetBytes(str ?? string.Empty);
            using var output = new MemoryStream();
            // The inner using disposes the GZipStream before ToArray, flushing the final block and
            // the gzip trailer; reading earlier would yield truncated data.
            using (var gzip = new GZipStream(output, CompressionMode.Compress))
            {
                gzip.Write(bytes, 0, bytes.Length);
            }
            // Disposing the GZipStream also closes output, but MemoryStream.ToArray still works
            // after closing.
            return Convert.ToBase64String(output.ToArray());
        }

        /// <summary>
        /// gzip压缩
        /// </summary>
        public static byte[] CompressByGZip(byte[] bytes)
        {
            using var output = new MemoryStream();
            using (var gzip = new GZipStream(output, CompressionMode.Compress))
            {
                gzip.Write(bytes, 0, bytes.Length);
            }
            return output.ToArray();
        }

        /// <summary>
        /// gzip解压
        /// </summary>
        public static byte[] UnCompressByGZip(byte[] bytes)
        {
            using var input = new MemoryStream(bytes);
            using var gzip = new GZipStream(input, CompressionMode.Decompress);
            using var output = new MemoryStream();
            gzip.CopyTo(output);
            return output.ToArray();
        }

        public static string UnCompressString(string str)
        {
            // Null or empty input gives empty. Text that is not Base64 throws FormatException, and
            // non-gzip data throws from the decompressor.
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            using var input = new MemoryStream(Convert.FromBase64String(str));
            using var gzip = new GZipStream(input, CompressionMode.Decompress);
            using var reader = new StreamReader(gzip, Encoding.UTF8);
            return reader.ReadToEnd();
        }
    }
}
