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
            return new DateTimeOffset(date).ToUnixTimeMilliseconds();
        }
    }
}
