using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员计次充值单支付（pos_member_times_recharge_order_pay）
    /// </summary>
    [Table("pos_member_times_recharge_order_pay")]
    public class MemberTimesRechargeOrderPay : RechargeOrderPay
    {
    }
}
