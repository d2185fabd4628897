/*
 * Converts between half-width ASCII and full-width forms one char at a time, leaving every other
 * character unchanged.
 */
namespace DALLALIN.RENRIRA.AndroidBusiness.Utils
{   
    /// <summary>
    /// 半角与全角字符互相转换工具类
    /// </summary>
    public class ConvertDBCAndSBC
    {

        /// <summary>
        ///  转全角
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string DBCToSBC(string input)
        {
            // A null input throws on ToCharArray; an empty input returns an empty string.
            char[] array = input.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == ' ')
                {
                    // An ASCII space (32) becomes the ideographic space U+3000 (12288).
                    array[i] = (char)12288;
                }
                else if (array[i] < 127 && array[i] > ' ')
                {
                    // Printable ASCII 33 to 126 shifts by 65248 into U+FF01 to U+FF5E; for example
                    // 'A' (65) becomes 65313, the full-width A. Control characters and DEL stay as
                    // they are.
                    array[i] = (char)(array[i] + 65248);
                }
            }
            return new string(array);
        }

        /// <summary>
        /// 转半角
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string SBCToDBC(string input)
        {
            char[] array = input.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                // U+3000 goes back to an ordinary space.
                if (array[i] == 12288)
                {
                    array[i] = ' ';
                }
                else if (array[i] > 65280 && array[i] < 65375)
                {
                    // This is the exact inverse range: 65281 to 65374 minus 65248 gives 33 to 126,
                    // so 65313 becomes 65 ('A').
                    array[i] = (char)(array[i] - 65248);
                }
            }
            return new string(array);
        }

    }
}
