/*
 * String helpers for emptiness, mobile number checks, width-aware padding, GB2312 area-position
 * codes and full-width to half-width conversion. GetDecimal and ToInt are plain static methods
 * that route to ObjectExtend's lenient conversions.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExtend
    {
        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// 转decimal，失败返回0
        /// </summary>
        public static decimal GetDecimal(string str)
        {
            // Goes through ObjectExtend.ToDecimal, so "1,234.5" parses with the invariant culture
            // to 1234.5, and null or bad text gives 0.
            return str.ToDecimal();
        }

        /// <summary>
        /// 转int，失败返回0
        /// </summary>
        public static int ToInt(string str)
        {
            // Qualified with ObjectExtend because an unqualified ToInt(str) here would bind to
            // this method and recurse. "4.2" or null give 0.
            return ObjectExtend.ToInt(str);
        }

        /// <summary>
        /// 是否手机号（1开头的11位数字）
        /// </summary>
        public static bool IsMobilePhone(this string str)
        {
            // In .NET, \d also matches non-ASCII decimal digits, such as full-width ones, unless
            // the pattern runs with ECMAScript options.
            return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, @"^1\d{10}$");
        }

        /// <summary>
        /// 是否手机号（1开头的11位数字）
        /// </summary>
        public static bool IsPhone(this string str)
        {
            return str.IsMobilePhone();
        }

        /// <summary>
        /// 按GBK计算的长度（汉字算2）
        /// </summary>
        public static int GetStringLen(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            // Any character above 0xFF counts as 2, so "ab中" measures 4.
            return str.Sum(c => c > 0xFF ? 2 : 1);
        }

        /// <summary>
        /// 两边补齐到length（按GBK长度），字符串居中
        /// </summary>
        public static string PadBSide(this string str, int length, char paddingChar)
        {
            str ??= string.Empty;
            int padding = length - str.GetStringLen();
            if (padding <= 0)
            {
                return str;
            }
            // Odd padding puts the extra character on the right: "ab" padded to length 7 with '*'
            // gives "**ab***".
            int left = padding / 2;
            return new string(paddingChar, left) + str + new string(paddingChar, padding - left);
        }

        /// <summary>
        /// 汉字转区位码（每个汉字4位数字），其它字符不变
        /// </summary>
        public static string ChineseToCoding(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            // Code page encodings such as GB2312 are not available on .NET until this provider is
            // registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var gb2312 = Encoding.GetEncoding("GB2312");
            var sb = new StringBuilder();
            foreach (var c in str)
            {
                var bytes = gb2312.GetBytes(c.ToString());
                if (bytes.Length == 2)
                {
                    // Each of the two bytes minus 0xA0 is printed as two digits: bytes 0xB0 0xA1
                    // give "16" and "01", so "1601".
                    sb.Append((bytes[0] - 0xA0).ToString("D2")).Append((bytes[1] - 0xA0).ToString("D2"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 是否全为数字
        /// </summary>
        public static bool IsNumber(this string str)
        {
            // char.IsAsciiDigit accepts only '0' to '9', so full-width digits, signs or a decimal
            // point make this false.
            return !string.IsNullOrEmpty(str) && str.All(char.IsAsciiDigit);
        }

        /// <summary>
        /// 全角转半角
        /// </summary>
        public static string SBCToDBC(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            var sb = new StringBuilder(str.Length);
            foreach (var c in str)
            {
                // The ideographic space U+3000 maps to an ordinary space.
                if (c == '\u3000')
                {
                    sb.Append(' ');
                }
                else if (c > '\uFF00' && c < '\uFF5F')
                {
                    sb.Append((char)(c - 0xFEE0));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
