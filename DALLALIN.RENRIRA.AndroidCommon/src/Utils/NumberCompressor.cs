/*
 * Shortens digit strings by rewriting them in base 62. BigInteger lets inputs of any length parse
 * without overflow.
 */
using System.Numerics;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 数字串压缩
    /// </summary>
    public static class NumberCompressor
    {
        private const string Base62Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        /// <summary>
        /// 把数字串（如单号）转成62进制，不足16位左补0；不是数字串时原样返回
        /// </summary>
        public static string CompressTo16Base62(string number)
        {
            if (string.IsNullOrEmpty(number) || !number.All(char.IsAsciiDigit))
            {
                return number;
            }
            var value = BigInteger.Parse(number);
            var sb = new StringBuilder();
            // The do-while emits at least one digit, so "0" gives sixteen zeros. "62" gives "10",
            // which is padded to "0000000000000010".
            do
            {
                sb.Insert(0, Base62Chars[(int)(value % 62)]);
                value /= 62;
            } while (value > 0);
            // PadLeft never truncates, so large inputs give more than 16 characters. Leading input
            // zeros are lost, so "007" and "7" give the same result.
            return sb.ToString().PadLeft(16, '0');
        }
    }
}
