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
            return str.ToDecimal();
        }

        /// <summary>
        /// 转int，失败返回0
        /// </summary>
        public static int ToInt(string str)
        {
            return ObjectExtend.ToInt(str);
        }

        /// <summary>
        /// 是否手机号（1开头的11位数字）
        /// </summary>
        public static bool IsMobilePhone(this string str)
        {
            return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, @"^1\d{10}$");
        }

        /// <summary>
        /// 是否全为数字
        /// </summary>
        public static bool IsNumber(this string str)
        {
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
