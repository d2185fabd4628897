using DALLALIN.RENRIRA.AndroidModel;
using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel.DataModels
{
    /// <summary>
    /// 明细支付分摊（pos_order_item_pay）
    /// </summary>
    [Table("pos_order_item_pay")]
    public class OrderItemPay : BaseEntity
    {
        /// <summary>
        /// 券编号
        /// </summary>
        public string CouponId { get; set; }

        /// <summary>
        /// 券名称
        /// </summary>
        public string CouponName { get; set; }

        /// <summary>
        /// 券编码
        /// </summary>
        public string CouponNo { get; set; }

        /// <summary>
        /// 面金额
        /// </summary>
        public decimal FaceAmount { get; set; }

        /// <summary>
        /// 完成日期
        /// </summary>
        public string FinishDate { get; set; }

        /// <summary>
        /// 明细编号
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 支付编号
        /// </summary>
        public string PayId { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal RefundAmount { get; set; }

        /// <summary>
        /// 分摊金额
        /// </summary>
        public decimal ShareAmount { get; set; }

        /// <summary>
        /// 分摊券最低消费
        /// </summary>
        public decimal ShareCouponLeastCost { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }
    }
}
