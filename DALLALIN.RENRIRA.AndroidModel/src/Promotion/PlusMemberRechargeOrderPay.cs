using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 付费会员购买单支付（pos_member_plus_recharge_order_pay）
    /// </summary>
    [Table("pos_member_plus_recharge_order_pay")]
    public class PlusMemberRechargeOrderPay : RechargeOrderPay
    {
    }
}
