using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 礼品卡售卡单支付（pos_gift_card_sale_order_pay）
    /// </summary>
    [Table("pos_gift_card_sale_order_pay")]
    public class GiftCardSaleOrderPay : RechargeOrderPay
    {
    }
}
