/*
 * Decimal rounding helpers that mostly funnel into ToFixed, which rounds half away from zero.
 * Retain2Fix, Retain4Fix and ToRound only choose the digit count, FormatDataSwitch turns the
 * rounded value into text, and Divide4Fix hands off to MathUtil.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// decimal扩展，舍入均为四舍五入
    /// </summary>
    public static class DecimalExtend
    {
        public static decimal Retain2Fix(this decimal value)
        {
            return ToFixed(value, 2);
        }

        public static decimal Retain4Fix(this decimal value)
        {
            return ToFixed(value, 4);
        }

        /// <summary>
        /// 四舍五入，默认保留2位小数
        /// </summary>
        public static decimal ToRound(this decimal value, int decimals = 2)
        {
            return ToFixed(value, decimals);
        }

        /// <summary>
        /// 按小数位数格式化，如 12.5 按2位为"12.50"
        /// </summary>
        public static string FormatDataSwitch(this decimal value, int decimals)
        {
            // Rounding first and then formatting with "F" and the same count pads zeros: 12.5 with
            // 2 gives "12.50", and 12.345 gives "12.35".
            return ToFixed(value, decimals).ToString("F" + Math.Max(decimals, 0));
        }

        public static decimal ToFixed(this decimal value, int decimals)
        {
            // AwayFromZero sends 2.5 to 3 and -2.5 to -3, where Math.Round's default would give 2
            // and -2.
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        public static decimal Divide4Fix(this decimal divisor, decimal dividend, decimal dividendWhenZore = 1m)
        {
            return MathUtil.Divide4Fix(divisor, dividend, dividendWhenZore);
        }
    }
}
