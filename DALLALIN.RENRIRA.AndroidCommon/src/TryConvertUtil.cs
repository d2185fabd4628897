/*
 * Converters that never throw on bad input. Null or DBNull gives the caller's default, a value
 * already of the target type is returned as is, and anything else is trimmed text passed to
 * TryParse.
 */
using System.Globalization;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 类型转换，转换失败返回默认值
    /// </summary>
    public static class TryConvertUtil
    {
        public static decimal ToDecimal(object value, decimal defValue = 0m)
        {
            if (value == null || value is DBNull) return defValue;
            if (value is decimal d) return d;
            // Parsing is culture-invariant with NumberStyles.Any, so "1,234.5" and "1e3" both
            // parse.
            return decimal.TryParse(value.ToString()?.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : defValue;
        }

        public static int ToInt(object value, int defValue = 0)
        {
            if (value == null || value is DBNull) return defValue;
            if (value is int i) return i;
            // Uses the current culture and the integer style only, so a boxed 3.0m becomes "3.0",
            // fails and returns defValue.
            return int.TryParse(value.ToString()?.Trim(), out var result) ? result : defValue;
        }

        public static DateTime ToDateTime(object value, DateTime defValue)
        {
            if (value == null || value is DBNull) return defValue;
            if (value is DateTime dt) return dt;
            return DateTime.TryParse(value.ToString()?.Trim(), out var result) ? result : defValue;
        }
    }
}
