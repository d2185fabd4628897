/*
 * Downloads a URL to a file in the app's data directory and starts the Android package installer
 * on a downloaded APK. DownloadAsync streams the response body in 10 KiB chunks. After each chunk
 * it reports progress to an optional callback. It returns a success flag, the file path and a
 * message instead of throwing. InstallNewVersion takes that path and picks the URI form based on
 * the Android version.
 */
using Android.Content;
using Android.OS;
using AndroidX.Core.Content;
using Java.IO;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using Application = Android.App.Application;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public class FileService
{
    /// <summary>
    /// One client per FileService instance, reused for every download it makes.
    /// </summary>
    private HttpClient HttpClient { get; } = new HttpClient();

    public async Task<(bool success, string fullFileName, string notice)>
        DownloadAsync(string url, string fileName, Func<double, Task> funcPercent)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            // ResponseHeadersRead returns once the headers arrive, so the body is streamed rather
            // than buffered in memory.
            using var httpResponseMessage =
                await HttpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);

            var allLength = httpResponseMessage.Content.Headers.ContentLength;
            await using var stream = await httpResponseMessage.Content.ReadAsStreamAsync();

            // Without a Content-Length header no percentage can be computed, so a missing or zero
            // length fails before any file is created.
            if (!allLength.HasValue || allLength.Value <= 0)
            {
                return (false, string.Empty, "文件为空");
            }

            // FileMode.Create overwrites an existing file of the same name.
            var fullFileName = Path.Combine(FileSystem.AppDataDirectory, fileName);

            await using var fileStream = new FileStream(fullFileName, FileMode.Create);

            var buffer = new byte[10 * 1024];

            var readLength = 0;

            while (await stream.ReadAsync(buffer, 0, buffer.Length) is var length and not 0)
            {
                readLength += length;

                // For example, after 10240 bytes of a 40960-byte body this gives 25.
                var percent = readLength * 1.0 / allLength.Value * 100;

                if (funcPercent != null)
                {
                    await funcPercent(percent);
                }

                await fileStream.WriteAsync(buffer, 0, length);
            }

            return (true, fullFileName, "下载成功");
        }
        catch (Exception e)
        {
            // Any failure, including network or file errors, ends up here and becomes a failed
            // result carrying the exception message.
            RENRIRA.SELVITIA.Common.LogUtil.Error("下载文件失败", e);
            return (false, string.Empty, e.Message);
        }
    }

    public void InstallNewVersion(string apk)
    {
        var file = new Java.IO.File(apk);

        if (OperatingSystem.IsAndroidVersionAtLeast(24))
        {
            var intent = new Intent(Intent.ActionView);
            // Lets the installer read the content URI without broader file access.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);
            // The authority must match a FileProvider declared for this package, or GetUriForFile
            // throws.
            var uri = FileProvider.GetUriForFile(Application.Context, AppInfo.PackageName + ".fileprovider", file);

            intent.SetDataAndType(uri, "application/vnd.android.package-archive");

            // NewTask is required because the activity is started from the application context
            // rather than from an activity.
            intent.AddFlags(ActivityFlags.NewTask);

            Application.Context.StartActivity(intent);
        }
        else
        {
            var intent = new Intent(Intent.ActionView);

            intent.SetDataAndType(Android.Net.Uri.FromFile(file), "application/vnd.android.package-archive");

            intent.AddFlags(ActivityFlags.NewTask);

            Application.Context.StartActivity(intent);
        }
    }
}
