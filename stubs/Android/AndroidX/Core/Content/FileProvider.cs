// Stand-in for AndroidX.Core's AndroidX.Core.Content.FileProvider: a content address for an app file
// that other apps may read.
using Android.Content;

namespace AndroidX.Core.Content
{
    public class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return Android.Net.Uri.Parse($"content://{authority}/{Uri.EscapeDataString(file.Name)}");
        }
    }
}
