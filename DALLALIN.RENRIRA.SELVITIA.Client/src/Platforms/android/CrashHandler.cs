/*
 * Installs a singleton Android handler for uncaught exceptions. Init first uploads any crash
 * report left by the previous run, then saves the existing default handler, installs itself and
 * keeps the application context. On a crash the handler writes the exception chain and device
 * details to crash.txt in the app data directory, starts an upload of that file, and then passes
 * the exception to the saved handler or quits the app. The file is deleted only after an upload
 * completes, so a failed upload is retried on the next Init.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Platforms.android
{
    internal class CrashHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
    {
        /// <summary>
        /// Created eagerly when the class is loaded and exposed through Instance.
        /// </summary>
        private static CrashHandler _instance = new CrashHandler();

        public static CrashHandler Instance { get { return _instance; } }

        private string carshFileName = "crash.txt";

        private string CrashFilePath { get { return @Path.Combine(FileSystem.AppDataDirectory, carshFileName); } }
        /// <summary>
        /// The handler that was installed before Init; chaining to it keeps the platform's normal
        /// crash behaviour.
        /// </summary>
        private Java.Lang.Thread.IUncaughtExceptionHandler? mDefaultCrashHandler;
        private Context? mContext;

        #region 处理异常信息

        /**
         * 处理异常信息
         * @param t Thread
         * @param ex Throwable
         */
        public void UncaughtException(Java.Lang.Thread t, Java.Lang.Throwable ex)
        {
            // Only an IOException from building or writing the report is caught and logged; the
            // upload and chaining steps below run after it either way.
            try
            {
                var filePath = CrashFilePath;
                // 使用 StringBuilder 拼接异常信息
                var sb = new StringBuilder();
                // An empty tenant ID is written when no user is logged in.
                sb.AppendLine($"TenantId:{BusinessConsts.LoginUser?.TenantId ?? ""}");
                sb.AppendLine($"Date:{DateTime.Now.ToDateTimeString()}");
                sb.AppendLine($"Message:{ex.Message}");
                sb.AppendLine($"Source:{ex.Source}");
                sb.AppendLine($"StackTrace:{ex.StackTrace}");
                var innerEx = ex.InnerException;
                // Walks the whole InnerException chain, writing each level from the outermost
                // inwards.
                while (innerEx != null)
                {
                    sb.AppendLine("InnerException:");
                    sb.AppendLine($"Message:{innerEx.Message}");
                    sb.AppendLine($"Source:{innerEx.Source}");
                    sb.AppendLine($"StackTrace:{innerEx.StackTrace}");
                    innerEx = innerEx.InnerException;
                }
                // Relies on mContext, so Init must have run before a crash is handled.
                DumpPhoneInfo(sb);
                // 写入日志文件
                File.WriteAllText(filePath, sb.ToString(), Encoding.UTF8);
            }
            catch (IOException e)
            {
                LogUtil.Error("捕获异常错错误", e);
            }
            // Runs after the write so that this crash's file is the one sent; it only starts the
            // upload and does not wait for it.
            UploadExceptionToServer();
            // 交由系统默认的异常捕获进行处理，没有则退出应用
            if (mDefaultCrashHandler != null)
            {
                mDefaultCrashHandler.UncaughtException(t, ex);
            }
            else
            {
                Microsoft.Maui.Controls.Application.Current.Quit();
            }
        }

        #endregion

        #region 初始化工作

        /**
         * 异常处理初始始化
         * @param context Context
         */
        public void Init(Context context)
        {
            // Sends the report from the previous run before installing this handler.
            UploadExceptionToServer();
            // Must be read before the assignment below, or the saved handler would be this
            // instance.
            mDefaultCrashHandler = Java.Lang.Thread.DefaultUncaughtExceptionHandler;
            // 设置全局异常信息捕获
            Java.Lang.Thread.DefaultUncaughtExceptionHandler = this;
            // 获取全局上下文对象
            mContext = context.ApplicationContext;
        }
        #endregion

        #region 机主信息

        /**
         * 获取手机基本信息
         * @param sw StringBuilder
         */
        private void DumpPhoneInfo(StringBuilder sw)
        {
            // Appends the app version and build, the OS release and SDK level, the manufacturer,
            // the model and the supported CPU ABIs.
            PackageManager? pm = mContext.PackageManager;
            var pi = pm.GetPackageInfo(mContext.PackageName, PackageInfoFlags.Activities);
            sw.AppendLine();
            sw.Append("App Version: ");
            sw.Append(AppInfo.VersionString);
            sw.Append('_');
            sw.Append(AppInfo.BuildString);
            sw.AppendLine();
            sw.Append("OS Version: ");
            sw.Append(Build.VERSION.Release);
            sw.Append('_');
            sw.Append(Build.VERSION.SdkInt);
            sw.AppendLine();
            sw.Append("Vendor: ");
            sw.Append(Build.Manufacturer);
            sw.AppendLine();
            sw.Append("Model: ");
            sw.Append(Build.Model);
            sw.AppendLine();
            sw.Append("CPU ABI: ");
#pragma warning disable CA1416
            sw.Append(Build.SupportedAbis.JoinString(","));
#pragma warning restore CA1416
        }
        #endregion

        #region 报告错误给指定应用程序 Or 服务器
        /// <summary>
        /// 提交错误报告
        /// </summary>
        private void UploadExceptionToServer()
        {
            // Every exception is swallowed so that a failed upload cannot disrupt startup or crash
            // handling.
            try
            {
                var filePath = CrashFilePath;
                if (!File.Exists(filePath))
                {
                    return;
                }
                using var stream = File.OpenRead(filePath);
                // Reads the whole report into memory as the upload content.
                var buffer = new byte[stream.Length];
                stream.ReadExactly(buffer);
                var uploadFile = new UploadFileVModel
                {
                    ExtensionName = Path.GetExtension(filePath),
                    FullFileName = filePath,
                    FileName = Path.GetFileName(filePath),
                    ContentType = "text/plain",
                    Content = buffer
                };
                var service = IPlatformApplication.Current.Services.GetRequiredService<CommonService>();
                // The file is deleted only once the upload has completed, so the next start does
                // not send the same report again.
                service.CrashUpload(uploadFile).ContinueWith(task =>
                {
                    // A faulted or cancelled upload leaves the file in place for the next attempt.
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        try { File.Delete(filePath); } catch { }
                    }
                }, TaskScheduler.Default);
            }
            catch { }
        }
        #endregion
    }
}
