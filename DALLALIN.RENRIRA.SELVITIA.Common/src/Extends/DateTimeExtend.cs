/*
 * Formats DateTime values as fixed-pattern text. Each nullable overload returns an empty string
 * when there is no value and otherwise delegates to its non-nullable twin, so each pattern is
 * written once.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 日期格式化扩展
    /// </summary>
    public static class DateTimeExtend
    {
        /// <summary>
        /// yyyy-MM-dd HH:mm:ss
        /// </summary>
        public static string ToDateTimeString(this DateTime date)
        {
            // In a custom format ':' prints the current culture's time separator, so the output
            // has colons under cultures that use one.
            return date.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string ToDateTimeString(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToDateTimeString() : string.Empty;
        }

        /// <summary>
        /// yyyy-MM-dd
        /// </summary>
        public static string ToDateString(this DateTime date)
        {
            return date.ToString("yyyy-MM-dd");
        }

        public static string ToDateString(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToDateString() : string.Empty;
        }

        /// <summary>
        /// 当天最后一秒 yyyy-MM-dd 23:59:59
        /// </summary>
        public static string ToDateMaxString(this DateTime date)
        {
            // The digits after the date part are literal text, so the input's own time is ignored:
            // a value at 15:30 still prints 23:59:59.
            return date.ToString("yyyy-MM-dd 23:59:59");
        }

        public static string ToDateMaxString(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToDateMaxString() : string.Empty;
        }

        /// <summary>
        /// 当天零点 yyyy-MM-dd 00:00:00
        /// </summary>
        public static string ToDateMinString(this DateTime date)
        {
            // Likewise the input's time is discarded, giving midnight of the same date.
            return date.ToString("yyyy-MM-dd 00:00:00");
        }

        public static string ToDateMinString(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToDateMinString() : string.Empty;
        }
    }
}
