/*
 * Lenient conversions from arbitrary objects, typically database values. Null and DBNull give the
 * caller's default, and an instance already of the target type is returned directly. Other
 * non-string IConvertible values go through Convert, and the rest are parsed from their ToString.
 * Bad input in the To* conversions yields the default.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// object类型转换扩展，转换失败返回默认值
    /// </summary>
    public static class ObjectExtend
    {
        public static decimal ToDecimal(this object obj, decimal defValue = 0m)
        {
            if (obj == null || obj is DBNull) return defValue;
            if (obj is decimal d) return d;
            try
            {
                // Strings are excluded here so they reach the invariant-culture parse below.
                // Numbers and bools convert directly (true gives 1), and an overflow or invalid
                // cast lands in the catch.
                if (obj is IConvertible && obj is not string) return Convert.ToDecimal(obj);
            }
            catch { return defValue; }
            // NumberStyles.Any with InvariantCulture accepts thousands separators and exponents,
            // so "1,234.5" gives 1234.5 and "1e3" gives 1000.
            return decimal.TryParse(obj.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var result) ? result : defValue;
        }

        public static string ToStr(this object obj, string defValue = "")
        {
            if (obj == null || obj is DBNull) return defValue;
            return obj.ToString();
        }

        public static long ToLong(this object obj, long defValue = 0L)
        {
            if (obj == null || obj is DBNull) return defValue;
            if (obj is long l) return l;
            try
            {
                // Convert.ToInt64 rounds doubles to the nearest even number on ties, so 2.5 gives
                // 2 and 3.5 gives 4.
                if (obj is IConvertible && obj is not string) return Convert.ToInt64(obj);
            }
            catch { return defValue; }
            // Unlike ToDecimal, this parse uses the current culture and integer style only, so
            // "12.0" gives the default.
            return long.TryParse(obj.ToString(), out var result) ? result : defValue;
        }

        public static int ToInt(this object obj, int defValue = 0)
        {
            if (obj == null || obj is DBNull) return defValue;
            if (obj is int i) return i;
            try
            {
                // A long such as 3000000000 overflows Int32 and falls into the catch, returning
                // the default.
                if (obj is IConvertible && obj is not string) return Convert.ToInt32(obj);
            }
            catch { return defValue; }
            return int.TryParse(obj.ToString(), out var result) ? result : defValue;
        }

        public static DateTime ToDateTime(this object obj, DateTime defValue = default)
        {
            if (obj == null || obj is DBNull) return defValue;
            if (obj is DateTime dt) return dt;
            // Parsing follows the current culture, so the same text can read differently on
            // devices with other regional settings.
            return DateTime.TryParse(obj.ToString(), out var result) ? result : defValue;
        }

        public static double ToDouble(this object obj, double defValue = 0d)
        {
            if (obj == null || obj is DBNull) return defValue;
            if (obj is double d) return d;
            try
            {
                if (obj is IConvertible && obj is not string) return Convert.ToDouble(obj);
            }
            catch { return defValue; }
            return double.TryParse(obj.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var result) ? result : defValue;
        }

        /// <summary>
        /// 按设备显示比例换算尺寸（如字号），换算失败时原值返回并返回false
        /// </summary>
        public static bool TryParseDoubleForIdiom(double value, out double result)
        {
            try
            {
                // Any exception from the scale lookup leaves the input unchanged and reports
                // false, so callers can still use result.
                result = value * AndroidHelper.GetCommonRate();
                return true;
            }
            catch
            {
                result = value;
                return false;
            }
        }

        /// <summary>
        /// 转decimal，失败返回0
        /// </summary>
        public static decimal GetDecimal(this object obj)
        {
            return obj.ToDecimal();
        }

        /// <summary>
        /// 是否为null
        /// </summary>
        public static bool IsNull(this object obj)
        {
            return obj == null;
        }

        /// <summary>
        /// obj为null且forceError时抛出提示消息异常，否则原样返回
        /// </summary>
        public static T ReturnOrThrow<T>(this T obj, bool forceError, string errMsg)
        {
            // Throws only when the value is null and forceError is set; a non-null value, or null
            // with forceError false, is returned as is.
            if (obj == null && forceError)
            {
                throw MessageException.GetException(errMsg);
            }
            return obj;
        }

        public static ulong ToUInt64(this object obj, ulong defValue = 0UL)
        {
            if (obj == null || obj is DBNull) return defValue;
            if (obj is ulong u) return u;
            // There is no Convert path, so non-ulong values go through their text: an int 5 gives
            // 5, while -1 or 2.5 give the default.
            return ulong.TryParse(obj.ToString(), out var result) ? result : defValue;
        }
    }
}
