/*
 * Conversions between yuan and fen amounts with half-away-from-zero rounding, plus rounding and
 * percent-to-rate helpers.
 */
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
            // 12.345 yuan becomes 1234.5 and then 1235 fen. A result outside Int32 range makes the
            // decimal-to-int cast throw OverflowException.
            return (int)Math.Round(yuan * 100, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 分转元
        /// </summary>
        public static decimal Fen2Yuan(int fen)
        {
            // 1235 fen gives 12.35; the 100m literal keeps the division in decimal rather than
            // integer.
            return fen / 100m;
        }

        /// <summary>
        /// 元转分（四舍五入）
        /// </summary>
        public static long Yuan2Fen(decimal yuan)
        {
            return (long)Math.Round(yuan * 100, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 四舍五入，默认保留2位小数
        /// </summary>
        public static decimal ToRound(decimal value, int decimals = 2)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 折扣（百分比，如85表示85%）转成计算用的比率（0.85）
        /// </summary>
        public static decimal Convert2CalculateRate(decimal discount)
        {
            // 85 gives 0.85 and 100 gives 1.
            return discount / 100m;
        }
    }
}
