namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// 空日期，表示未设置
        /// </summary>
        public static readonly DateTime NullDate = new DateTime(1900, 1, 1);

        /// <summary>
        /// 默认分页大小
        /// </summary>
        public const int DEFAULT_PAGESIZE = 20;
    }
}
