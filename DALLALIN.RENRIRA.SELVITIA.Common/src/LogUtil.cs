/*
 * Levelled logging to the console and a per-day file. Every public log method formats its text,
 * optionally prefixing the source type's full name, and ends in Write. Write echoes to the
 * console, then appends a timestamped line to the current date's file under a lock. The returned
 * Task is already completed, since the work happens synchronously before returning. GetAllFile and
 * DeleteFiles read the same directory to list or prune files.
 */
using System.Text;
using FileInfo = System.IO.FileInfo;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 日志工具
    /// 每天一个日志文件，保存在应用数据目录的logs文件夹
    /// </summary>
    public static class LogUtil
    {
        /// <summary>
        /// Serializes appends from concurrent callers in this process so lines from different
        /// threads do not interleave or collide on the file.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// 日志目录
        /// </summary>
        private static string LogDir => Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "logs");

        /// <summary>
        /// 日志目录
        /// </summary>
        public static string LogPath => LogDir;

        /// <summary>
        /// 控制台输出
        /// </summary>
        public static void ConsoleLog(string msg)
        {
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {msg}");
        }

        public static Task Error(string msg)
        {
            return Write("ERROR", msg);
        }

        public static Task Error(string msg, Exception ex)
        {
            return Write("ERROR", $"{msg}{Environment.NewLine}{ex}");
        }

        public static Task Error(Exception ex)
        {
            // A null exception logs an empty message text after the level tag.
            return Write("ERROR", ex?.ToString());
        }

        public static Task Error(Exception ex, string msg)
        {
            return Error(msg, ex);
        }

        /// <summary>
        /// 记录错误，type为记录来源
        /// </summary>
        public static Task Error(string msg, Type type)
        {
            // A null type falls back to the bare message; otherwise the line reads like
            // [MyApp.Pages.Home]Saved.
            return Write("ERROR", type == null ? msg : $"[{type.FullName}]{msg}");
        }

        public static Task Warn(string msg)
        {
            return Write("WARN", msg);
        }

        /// <summary>
        /// 记录警告，type为记录来源
        /// </summary>
        public static Task Warn(string msg, Type type)
        {
            return Write("WARN", type == null ? msg : $"[{type.FullName}]{msg}");
        }

        /// <summary>
        /// 记录错误，type为记录来源
        /// </summary>
        public static Task Error(string msg, Exception ex, Type type)
        {
            return Error($"{msg}{Environment.NewLine}{ex}", type);
        }

        public static Task Info(string msg)
        {
            return Write("INFO", msg);
        }

        public static Task Debug(string msg)
        {
            return Write("DEBUG", msg);
        }

        /// <summary>
        /// 记录信息，type为记录来源
        /// </summary>
        public static Task Info(string msg, Type type)
        {
            return Write("INFO", type == null ? msg : $"[{type.FullName}]{msg}");
        }

        /// <summary>
        /// 记录调试信息，type为记录来源
        /// </summary>
        public static Task Debug(string msg, Type type)
        {
            return Write("DEBUG", type == null ? msg : $"[{type.FullName}]{msg}");
        }

        /// <summary>
        /// 获取所有日志文件，最新的在前
        /// </summary>
        public static List<FileInfo> GetAllFile()
        {
            if (!Directory.Exists(LogDir))
            {
                return new List<FileInfo>();
            }
            // Every file in the directory is listed, not only .log files, with the newest write
            // first.
            return new DirectoryInfo(LogDir).GetFiles().OrderByDescending(o => o.LastWriteTime).ToList();
        }

        /// <summary>
        /// 删除超过days天的日志文件
        /// </summary>
        public static void DeleteFiles(int days = 15)
        {
            // Compares the write date at midnight with now minus days, including the clock time.
            // With days 15 at 10:00, a file last written 15 days ago at any hour is deleted, but
            // one written 14 days ago is kept.
            foreach (var file in GetAllFile().Where(o => o.LastWriteTime.Date <= DateTime.Now.AddDays(-days)))
            {
                // A failure to delete, such as a locked file, is not caught here and reaches the
                // caller.
                file.Delete();
            }
        }

        private static Task Write(string level, string msg)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {msg}";
            ConsoleLog($"[{level}] {msg}");
            try
            {
                lock (locker)
                {
                    // Recreated on each write so logging continues after the folder is removed; it
                    // does nothing when the folder already exists.
                    Directory.CreateDirectory(LogDir);
                    // The file name comes from the date at the moment of writing, so each day's
                    // lines go to a new yyyy-MM-dd.log file.
                    File.AppendAllText(Path.Combine(LogDir, $"{DateTime.Now:yyyy-MM-dd}.log"), line + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (Exception e)
            {
                // 日志写不进文件时只输出到控制台
                ConsoleLog($"[LogUtil]{e.Message}");
            }
            // File errors are swallowed above, so Write does not throw for them, and the task it
            // returns is always complete.
            return Task.CompletedTask;
        }
    }
}
