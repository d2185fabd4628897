/*
 * Static helpers that turn loosely typed values into numbers or strings and format quantities with
 * a chosen number of decimals. FormatDegree scales stored whole-number amounts down by a power of
 * ten. FormatDataSwitch picks a format string by decimal count. The Get helpers fall back to
 * defaults for null.
 */
using System.Text;
using System.Text.RegularExpressions;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils;

public class StringUtils
{
    /// <summary>
    /// 格式化数量小数位
    /// </summary>
    /// <param name="str"></param>
    /// <param name="degree"></param>
    /// <returns></returns>
    public static decimal FormatDegree(object str, int degree)
    {
        decimal result = default(decimal);
        // Divides by a power of ten chosen by degree: for "1234", 0 gives 1234 through ToInt, 1
        // gives 123.4, 3 gives 1.234, and 2 or any other value gives 12.34.
        switch (degree)
        {
            case 0:
                result = str.ToInt();
                break;
            case 1:
                result = str.ToDecimal() / new decimal(10);
                break;
            case 3:
                result = str.ToDecimal() / new decimal(1000);
                break;
            default:
                result = str.ToDecimal() / new decimal(100);
                break;
        }

        return result;
    }

    public static bool IsNumber(string str)
    {
        if (str == null || str.Length == 0)    //验证这个参数是不是为空
            return false;                           //的话，就不是数字;
        // Accepts only bytes 48 to 57, the characters '0' to '9'. ASCIIEncoding turns non-ASCII
        // characters into '?', so they fail too. Signs, decimal points and spaces also return
        // false. Length is unlimited, so a true result may not fit any numeric type.
        ASCIIEncoding ascii = new ASCIIEncoding();//new ASCIIEncoding 的实例
        byte[] bytestr = ascii.GetBytes(str);         //把string类型的参数保存到数组里

        foreach (byte c in bytestr)                   //遍历这个数组里的内容
        {
            if (c < 48 || c > 57)                          //判断是不是really是不是数字
            {
                return false;                              //不是，就返回false
            }
        }

        return true;                                      //是，就返回True
    }

    /// <summary>
    /// Digits-only strings too long for int return false. A null message throws.
    /// </summary>
    public static bool isNumberic(string message, out int result)
    {
        Regex rex = new Regex(@"^\d+$");
        // result stays -1 whenever false is returned.
        result = -1;
        if (rex.IsMatch(message) && int.TryParse(message, out int parsed))
        {
            result = parsed;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 统一数量处理
    /// 1.商品明细
    /// 2.合计数量
    /// </summary>
    /// <param name="num"></param>
    /// <param name="digit">小数点：0：没小数，1：一位小数，2：两位</param>
    /// <returns></returns>
    public static string FormatDataSwitch(decimal num, int digit)
    {
        string result = string.Empty;

        // 2 and every unlisted digit value fall through to two decimals.
        switch (digit)
        {
            case 0:
                result = FormatDataNoDigit(num);
                break;
            case 1:
                result = FormatDataOneDigit(num);
                break;
            case 2:
            default:
                result = FormatDataTwoDigit(num);
                break;
        }

        return result;
    }

    /// <summary>
    /// 保留两位小数
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string FormatDataTwoDigit(decimal num)
    {
        // 'f2' always shows two decimals: 3 gives "3.00".
        return FormatData(num, "f2");
    }

    /// <summary>
    /// 无小数
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string FormatDataNoDigit(decimal num)
    {
        // '0.##' keeps up to two decimals and drops trailing zeros: 3 gives "3", 3.456 gives
        // "3.46".
        return FormatData(num, "0.##");
    }

    /// <summary>
    /// 一位小数
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string FormatDataOneDigit(decimal num)
    {
        // '0.0#' always shows one decimal and a second only when it is nonzero: 3 gives "3.0",
        // 3.456 gives "3.46".
        return FormatData(num, "0.0#");
    }

    public static string FormatData(decimal num, string format)
    {
        // Formats with the current culture, so the decimal separator follows the device settings.
        return num.ToString(format);
    }

    public static decimal GetDecimal(object obj)
    {
        return GetDecimal(obj, decimal.Zero);
    }

    public static decimal GetDecimal(object obj, decimal defaulVale)
    {
        decimal result = defaulVale;
        // TryParse overwrites result. A null obj parses the default's own text and returns the
        // default, but a non-null value that does not parse yields 0, not the default.
        decimal.TryParse(obj != null ? obj.ToString() : defaulVale.ToString(), out result);
        return result;
    }

    public static string GetString(object obj)
    {
        return GetString(obj, string.Empty);
    }

    public static string GetString(object obj, string defaultString)
    {
        if (obj == null)
        {
            return defaultString;
        }

        return obj.ToString();
    }
}
