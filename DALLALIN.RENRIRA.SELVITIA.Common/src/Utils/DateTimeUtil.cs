/*
 * Static helpers that turn DateTime values into Unix millisecond timestamps, formatted text,
 * minute differences and Chinese weekday names; each method stands alone and reads the clock only
 * through DateTime.Now.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 时间工具
    /// </summary>
    public static class DateTimeUtil
    {
        /// <summary>
        /// 毫秒时间戳（1970-01-01 UTC起）
        /// </summary>
        public static long GetTimeStampMilliSecond(DateTime date)
        {
            // An Unspecified or Local date is read as local time, and a Utc date gets a zero
            // offset.
            return new DateTimeOffset(date).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// 当前时间 yyyy-MM-dd HH:mm:ss
        /// </summary>
        public static string GetNowFormat()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 当前时间，按format格式化
        /// </summary>
        public static string GetNowFormat(string format)
        {
            return DateTime.Now.ToString(format);
        }

        /// <summary>
        /// 两个时间相差的分钟数（start - end）
        /// </summary>
        public static double TotalMinutesDiff(DateTime start, DateTime end)
        {
            // If start is earlier than end, the result is negative; 10:30 minus 10:00 gives 30.
            return (start - end).TotalMinutes;
        }

        /// <summary>
        /// 中文星期，如 星期一
        /// </summary>
        public static string GetChineseWeekOfDay(DateTime date)
        {
            string[] weekDays = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
            // DayOfWeek counts Sunday as 0, so the array starts with Sunday.
            return weekDays[(int)date.DayOfWeek];
        }
    }
}
