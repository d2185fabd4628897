/*
 * Turns payment order status values into Chinese display labels. A nested enum numbers seven
 * payment and refund states starting at 1.
 */
using VelviNix;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public class VelviNixUtils
{
    /// <summary>
    /// Each listed case assigns a label. Any other value, such as an undefined cast integer, leaves
    /// string.Empty, so the result is never null.
    /// </summary>
    public static string ExchangeStatus(OrderStaus staus)
    {
        var value = string.Empty;
        switch (staus)
        {
            case OrderStaus.Pay:
                value = "支付中";
                break;
            case OrderStaus.PayCancel:
                value = "支付取消";
                break;
            case OrderStaus.PaySuccess:
                value = "支付成功";
                break;
            case OrderStaus.PayFail:
                value = "支付失败";
                break;
            case OrderStaus.Refund:
                value = "退款中";
                break;
            case OrderStaus.RefundSuccess:
                value = "退款成功";
                break;
            case OrderStaus.RefundFail:
                value = "退款失败";
                break;
        }

        return value;
    }

    /// <summary>
    /// Pay is 1 and each later member counts up by one, so RefundFail is 7.
    /// </summary>
    public enum VelviNixTypeStatusEnum
    {
        Pay = 1,
        PayCancel,
        PaySuccess,
        PayFail,
        Refund,
        RefundSuccess,
        RefundFail
    }
}
