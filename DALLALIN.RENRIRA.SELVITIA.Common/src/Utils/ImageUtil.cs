/*
 * Shrinks image bytes with SkiaSharp to fit within a maximum box, keeping the aspect ratio, and
 * re-encodes them as JPEG on a thread-pool task.
 */
using SkiaSharp;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 图片工具
    /// </summary>
    public static class ImageUtil
    {
        /// <summary>
        /// 压缩图片：按比例缩小到不超过maxWidth*maxHeight，再以quality质量编码为JPEG
        /// </summary>
        public static Task<byte[]> CompressImage(byte[] imageBytes, float maxWidth, float maxHeight, int quality)
        {
            return Task.Run(() =>
            {
                using var bitmap = SKBitmap.Decode(imageBytes);
                if (bitmap == null)
                {
                    // Bytes that do not decode as an image are returned unchanged.
                    return imageBytes;
                }
                // The smaller ratio fits both limits and 1 caps it, so images never grow:
                // 4000x3000 into 1000x1000 gives 0.25, hence 1000x750.
                var rate = Math.Min(1f, Math.Min(maxWidth / bitmap.Width, maxHeight / bitmap.Height));
                var width = Math.Max(1, (int)(bitmap.Width * rate));
                var height = Math.Max(1, (int)(bitmap.Height * rate));
                // Small images are copied rather than resized but still re-encoded, so the output
                // is JPEG either way.
                using var resized = rate < 1f ? bitmap.Resize(new SKImageInfo(width, height), SKSamplingOptions.Default) : bitmap.Copy();
                using var image = SKImage.FromBitmap(resized);
                using var data = image.Encode(SKEncodedImageFormat.Jpeg, quality);
                return data.ToArray();
            });
        }
    }
}
