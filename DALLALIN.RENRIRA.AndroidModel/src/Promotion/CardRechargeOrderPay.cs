using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员卡充值单支付（pos_card_recharge_order_pay）
    /// </summary>
    [Table("pos_card_recharge_order_pay")]
    public class CardRechargeOrderPay : RechargeOrderPay
    {
    }
}
