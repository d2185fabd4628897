// Stand-in for Mono.Android's Android.Graphics.BitmapFactory: decodes an image file (PNG, JPEG, BMP,
// GIF, ...) into a Bitmap, with StbImageSharp.
using StbImageSharp;

namespace Android.Graphics
{
    public static class BitmapFactory
    {
        /// <summary>
        /// The decoded image; null when the file is missing or cannot be decoded, as on Android.
        /// </summary>
        public static Bitmap DecodeFile(string pathName)
        {
            try
            {
                var image = ImageResult.FromMemory(File.ReadAllBytes(pathName), ColorComponents.RedGreenBlueAlpha);
                return Bitmap.FromRgba(image.Width, image.Height, image.Data);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
