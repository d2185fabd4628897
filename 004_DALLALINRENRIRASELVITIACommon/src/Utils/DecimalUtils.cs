namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 金额换算
    /// </summary>
    public static class DecimalUtils
    {
        /// <summary>
        /// 元转分（四舍五入）
        /// </summary>
        public static int Yuan2FenToInt(decimal yuan)
        {
            return (int)Math.Round(yuan * 100, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 分转元
        /// </summary>
        public static decimal Fen2Yuan(int fen)
        {
            return fen / 100m;
        }
    }
}
