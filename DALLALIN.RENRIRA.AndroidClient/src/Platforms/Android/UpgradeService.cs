/*
 * Downloads an app upgrade package and hands it to the Android package installer. DownloadAsync
 * streams the file from the version's url into the cache directory while reporting progress. It
 * then checks the size and MD5 against the version's values before returning the path. Install
 * takes such a local apk path and opens it through a FileProvider content URI.
 */
using Android.Content;
using AndroidX.Core.Content;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Security.Cryptography;

namespace DALLALIN.RENRIRA.AndroidClient.Platforms.Android;

public static class UpgradeService
{
    /// <summary>
    /// Static, so one HttpClient instance serves every upgrade check.
    /// </summary>
    private static readonly HttpClient _client = new HttpClient();
    
    /// <summary>
    /// Serves as the default file name and as the prefix of the FileProvider authority, so that
    /// authority must match the registered provider.
    /// </summary>
    const string appPackageName = "com.sampleco.lspos";

    /// <summary>
    /// 下载新版本的安装包到缓存目录，边下载边报告进度（已下载、总长度）；下载完校验长度与MD5，返回文件路径
    /// </summary>
    public static async Task<string> DownloadAsync(VersionObject version, Func<long, long, Task> progress)
    {
        // With an empty uploadFile the name is "com.sampleco.lspos.apk"; File.Create overwrites
        // any earlier file with that name.
        var fileName = Path.Combine(FileSystem.CacheDirectory, string.IsNullOrEmpty(version.uploadFile) ? $"{appPackageName}.apk" : version.uploadFile);
        // ResponseHeadersRead lets the body stream in while progress is reported, instead of being
        // buffered first.
        using var response = await _client.GetAsync(version.url, HttpCompletionOption.ResponseHeadersRead);
        response.EnsureSuccessStatusCode();
        // Falls back to version.length when the server sends no Content-Length.
        var total = response.Content.Headers.ContentLength ?? version.length;
        using (var stream = await response.Content.ReadAsStreamAsync())
        using (var file = File.Create(fileName))
        {
            var buffer = new byte[8192];
            long read = 0;
            int length;
            while ((length = await stream.ReadAsync(buffer)) > 0)
            {
                await file.WriteAsync(buffer.AsMemory(0, length));
                read += length;
                // Progress is awaited after each chunk of up to 8192 bytes, so a slow callback
                // slows the download.
                await progress(read, total);
            }
        }
        // Reads the file back only after the using block has closed the streams, so every written
        // byte is on disk.
        var bytes = await File.ReadAllBytesAsync(fileName);
        // Each check is skipped when its expected value is absent (length 0 or less, empty
        // checkNum). The hash comparison ignores case because Convert.ToHexString returns
        // uppercase.
        if ((version.length > 0 && bytes.Length != version.length)
            || (!string.IsNullOrEmpty(version.checkNum) && !string.Equals(Convert.ToHexString(MD5.HashData(bytes)), version.checkNum, StringComparison.OrdinalIgnoreCase)))
        {
            File.Delete(fileName);
            throw new MessageException("安装包校验失败，请重新下载");
        }
        return fileName;
    }

    /// <summary>
    /// 把安装包交给系统的安装程序
    /// </summary>
    public static void Install(string apk)
    {
        var intent = new Intent(Intent.ActionView);
        // The read grant lets the installer open the content URI. NewTask is needed because the
        // activity is started from the application context, not from an Activity.
        intent.SetFlags(ActivityFlags.GrantReadUriPermission);
        var uri = FileProvider.GetUriForFile(Platform.AppContext, appPackageName + ".fileprovider", new Java.IO.File(apk));
        intent.SetDataAndType(uri, "application/vnd.android.package-archive");
        intent.AddFlags(ActivityFlags.NewTask);
        LogUtil.Info($"安装新版本：{intent}");
        Platform.AppContext.StartActivity(intent);
    }
}
