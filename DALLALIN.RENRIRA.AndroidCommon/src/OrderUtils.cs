/*
 * Order helpers. Rounding is delegated to DecimalUtils.ToRound. GeneratePrintBarcode builds a
 * 13-digit barcode for weighed goods and checks each part first, returning false with a message
 * instead of throwing. It assembles 12 digits and hands them to CalculateEAN13LastNum to get the
 * final check digit.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 订单工具
    /// </summary>
    public static class OrderUtils
    {
        /// <summary>
        /// 四舍五入，默认保留2位小数
        /// </summary>
        public static decimal ToRound(decimal value, int decimals = 2)
        {
            return DecimalUtils.ToRound(value, decimals);
        }

        /// <summary>
        /// 生成称重商品的打印条码
        /// 2位前缀（"2"+称重方式） + 5位商品条码 + 5位金额（分） + 1位EAN13校验位
        /// </summary>
        /// <param name="barCode">商品条码（最多5位）</param>
        /// <param name="weightWay">称重方式</param>
        /// <param name="amount">金额</param>
        /// <param name="quantity">数量</param>
        /// <param name="length">条码长度（只支持13位）</param>
        /// <returns>Item1：是否成功；Item2：条码或错误信息</returns>
        public static Tuple<bool, string> GeneratePrintBarcode(string barCode, int weightWay, decimal amount, decimal quantity, int length)
        {
            if (length != 13)
            {
                return new Tuple<bool, string>(false, $"不支持{length}位条码");
            }
            if (string.IsNullOrEmpty(barCode) || barCode.Length > 5 || !barCode.All(char.IsAsciiDigit))
            {
                return new Tuple<bool, string>(false, $"商品条码<{barCode}>不是5位以内的数字");
            }
            // The amount in fen must fit the five-digit field, so the largest amount accepted is
            // 99999 fen. Negative or larger results are rejected.
            var fen = DecimalUtils.Yuan2FenToInt(amount);
            if (fen < 0 || fen > 99999)
            {
                return new Tuple<bool, string>(false, $"金额<{amount}>超出条码范围");
            }
            // Example: barCode "123", weightWay 1 and fen 1234 give "2" + "1" + "00123" + "01234"
            // = "210012301234". Only the last digit of weightWay is kept.
            var code = "2" + (weightWay % 10) + barCode.PadLeft(5, '0') + fen.ToString().PadLeft(5, '0');
            return new Tuple<bool, string>(true, code + CalculateEAN13LastNum(code));
        }

        /// <summary>
        /// 计算EAN13校验位（传入前12位）
        /// </summary>
        public static int CalculateEAN13LastNum(string code)
        {
            // For "210012301234" the digits at even indexes sum to 10 and the tripled ones to 9 ×
            // 3 = 27, so sum ends at 37.
            int sum = 0;
            // At most 12 characters are read, so passing a full 13-digit code ignores its existing
            // check digit.
            for (int i = 0; i < 12 && i < code.Length; i++)
            {
                int num = code[i] - '0';
                // 从左起第偶数位乘3
                sum += i % 2 == 1 ? num * 3 : num;
            }
            // The outer % 10 turns 10 into 0 when the sum is already a multiple of 10. For sum 37
            // this yields 3, giving "2100123012343".
            return (10 - sum % 10) % 10;
        }
    }
}
