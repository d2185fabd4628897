/*
 * Builds pinyin initials by encoding each character as GB2312 and placing its two-byte code within
 * a table of ascending range starts, one letter per range.
 */
using System.Text;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 通用工具
    /// </summary>
    public static class CommonUtil
    {
        /// <summary>
        /// GB2312一级汉字各拼音首字母的起始区位码
        /// </summary>
        private static readonly int[] SpellCodes = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        /// <summary>
        /// The 23 letters pair with the first 23 of the 24 starts; the last start only closes the
        /// final range.
        /// </summary>
        private const string SpellLetters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        static CommonUtil()
        {
            // Runs once before first use so Encoding.GetEncoding("GB2312") finds the code page
            // provider on .NET.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// 取汉字拼音首字母（助记码），非汉字原样保留
        /// </summary>
        public static string ToFirstChineseSpell(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            var gb2312 = Encoding.GetEncoding("GB2312");
            var sb = new StringBuilder();
            foreach (var c in str)
            {
                var bytes = gb2312.GetBytes(c.ToString());
                if (bytes.Length < 2)
                {
                    // Single-byte characters such as ASCII letters and digits are kept but
                    // uppercased, so "a1" gives "A1".
                    sb.Append(char.ToUpper(c));
                    continue;
                }
                // Combines the lead and trail bytes big-endian, so 0xB0 and 0xA1 make 45217.
                var code = bytes[0] * 256 + bytes[1];
                var letter = c;
                for (int i = 0; i < SpellLetters.Length; i++)
                {
                    if (code >= SpellCodes[i] && code < SpellCodes[i + 1])
                    {
                        letter = SpellLetters[i];
                        break;
                    }
                }
                // Double-byte characters whose code falls in no range, such as full-width
                // punctuation, are appended unchanged.
                sb.Append(letter);
            }
            return sb.ToString();
        }
    }
}
