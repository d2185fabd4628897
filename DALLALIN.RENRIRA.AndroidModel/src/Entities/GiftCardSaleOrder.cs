using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 礼品卡售卡单（pos_gift_card_sale_order）
    /// </summary>
    [Table("pos_gift_card_sale_order")]
    public class GiftCardSaleOrder : BaseEntity
    {
        /// <summary>
        /// 客户端单号
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 礼品卡组编号
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// 礼品卡组编码
        /// </summary>
        public string GroupNo { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 面值合计
        /// </summary>
        public decimal FaceAmount { get; set; }

        /// <summary>
        /// 建议售价合计
        /// </summary>
        public decimal AdviceAmount { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 支付说明
        /// </summary>
        public string PaidDesc { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 支付状态：1已支付，2部分退款
        /// </summary>
        public int PaymentStatus { get; set; }

        /// <summary>
        /// 订单状态："1"成功
        /// </summary>
        public string OrderStatus { get; set; }

        /// <summary>
        /// 收银员编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string ShopId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string ShopNo { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string ShopName { get; set; }

        /// <summary>
        /// 收银机号
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 来源标识
        /// </summary>
        public string SourceSign { get; set; }

        /// <summary>
        /// 完成时间
        /// </summary>
        public string FinishDate { get; set; }

        /// <summary>
        /// 班次编号
        /// </summary>
        public string ShiftId { get; set; }

        /// <summary>
        /// 班次编码
        /// </summary>
        public string ShiftNo { get; set; }

        /// <summary>
        /// 班次名称
        /// </summary>
        public string ShiftName { get; set; }

        /// <summary>
        /// 售出的礼品卡
        /// </summary>
        [Ignore]
        public List<GiftCard> Items { get; set; }

        /// <summary>
        /// 支付
        /// </summary>
        [Ignore]
        public List<GiftCardSaleOrderPay> Pays { get; set; }
    }
}
