/*
 * Holds a whole-order promotion record for the pos_order_promotion table; because it inherits
 * OrderObject, promotion calculation can also treat it as an order. The order-based constructor
 * links a new record to its order, ModifyGiftPrice derives the total from gift lines, and the
 * implicit conversion turns the record into a line-level PromotionItem. Properties marked Ignore
 * are not mapped to table columns; they carry calculation data such as effective items, gifts,
 * splits and grouped products.
 */
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 整单促销（优惠）记录；促销计算时也作为订单使用（继承订单）
    /// </summary>
    [Table("pos_order_promotion")]
    public class PromotionOrder : OrderObject
    {
        /// <summary>
        /// Lets instances be created without an order, for example through object initializers or
        /// when rows are read back from the table.
        /// </summary>
        public PromotionOrder()
        {
        }

        /// <summary>
        /// 订单的促销记录
        /// </summary>
        public PromotionOrder(OrderObject orderObject)
        {
            // A fresh snowflake id keeps this record distinct from the order; the order's own Id
            // goes into OrderId below.
            Id = SnowFlakeUtil.GetIdStr();
            // Tenant, order id and trade number tie the record to its order; all promotion fields
            // keep their defaults until set.
            TenantId = orderObject.TenantId;
            OrderId = orderObject.Id;
            TradeNo = orderObject.TradeNo;
        }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 促销类型
        /// </summary>
        public PromotionType PromotionType { get; set; }

        /// <summary>
        /// 促销单据编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 促销单据号
        /// </summary>
        public string PromotionSn { get; set; }

        /// <summary>
        /// 促销方案（单据业务类型）
        /// </summary>
        public string PromotionPlan { get; set; }

        /// <summary>
        /// 促销方式
        /// </summary>
        public string PromotionMode { get; set; }

        /// <summary>
        /// 促销说明
        /// </summary>
        public string PromotionText { get; set; }

        /// <summary>
        /// 促销原因
        /// </summary>
        public string PromotionReason { get; set; }

        /// <summary>
        /// 促销积分/金额
        /// </summary>
        public decimal PromotionIntegral { get; set; }

        /// <summary>
        /// 档期编号
        /// </summary>
        public string ScheduleId { get; set; }

        /// <summary>
        /// 档期号
        /// </summary>
        public string ScheduleSn { get; set; }

        /// <summary>
        /// 适用范围
        /// </summary>
        public string ScopeType { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 线上促销：1是
        /// </summary>
        public int OnlineFlag { get; set; }

        /// <summary>
        /// 是否生效
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 是否赠品促销
        /// </summary>
        public bool GiftFlag { get; set; }

        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 议价价格
        /// </summary>
        public decimal BargainPrice { get; set; }

        /// <summary>
        /// 券编号
        /// </summary>
        public string CouponId { get; set; }

        /// <summary>
        /// 券号
        /// </summary>
        public string CouponNo { get; set; }

        /// <summary>
        /// 券名称
        /// </summary>
        public string CouponName { get; set; }

        /// <summary>
        /// 生效的明细
        /// </summary>
        [Ignore]
        public List<OrderItem> EffectItems { get; set; }

        /// <summary>
        /// 赠品
        /// </summary>
        [Ignore]
        public List<PromotionGiftProduct> PromotionGiftProducts { get; set; }

        /// <summary>
        /// 赠品明细
        /// </summary>
        [Ignore]
        public List<PromotionGiftProduct> GiftProducts { get; set; }

        /// <summary>
        /// 分摊（金额，促销规则）
        /// </summary>
        [Ignore]
        public List<Tuple<decimal, PromotionEntity>> SplitList { get; set; }

        /// <summary>
        /// 赠品改价：标记为赠品促销，合计为赠品的赠后价格
        /// </summary>
        public void ModifyGiftPrice(bool giftFlag)
        {
            // Only GiftFlag takes the argument; the total below is recomputed whether the flag is
            // true or false.
            GiftFlag = giftFlag;
            // The total is the sum of after-gift price times after-gift count, and a null gift
            // list gives 0. Example: one gift at 2.5 with ItemAfter 2 and one at 0 with ItemAfter
            // 3 give 5 + 0 = 5.
            TotalAmount = PromotionGiftProducts == null ? 0m : PromotionGiftProducts.Sum(x => x.ItemPriceAfter * x.ItemAfter);
        }

        /// <summary>
        /// 整单促销记录作为明细促销记录
        /// </summary>
        public static implicit operator PromotionItem(PromotionOrder promotionOrder)
        {
            // The result keeps the same Id, order link and promotion identity, and carries
            // DiscountAmount over from the order base. Text, reason, integral, total, gift flag,
            // coupon fields and the ignored lists are not copied.
            return new PromotionItem()
            {
                Id = promotionOrder.Id,
                TenantId = promotionOrder.TenantId,
                OrderId = promotionOrder.OrderId,
                TradeNo = promotionOrder.TradeNo,
                PromotionType = promotionOrder.PromotionType,
                PromotionId = promotionOrder.PromotionId,
                PromotionPlan = promotionOrder.PromotionPlan,
                PromotionMode = promotionOrder.PromotionMode,
                PromotionSn = promotionOrder.PromotionSn,
                ScheduleId = promotionOrder.ScheduleId,
                ScheduleSn = promotionOrder.ScheduleSn,
                ScopeType = promotionOrder.ScopeType,
                Reason = promotionOrder.Reason,
                OnlineFlag = promotionOrder.OnlineFlag,
                Enabled = promotionOrder.Enabled,
                BargainPrice = promotionOrder.BargainPrice,
                DiscountAmount = promotionOrder.DiscountAmount
            };
        }

        /// <summary>
        /// 浅复制
        /// </summary>
        public PromotionOrder Clone()
        {
            // Lists such as EffectItems and SplitList are shared by reference with the copy, so
            // adding to one list shows in both; assigning a new list on one object does not affect
            // the other.
            return (PromotionOrder)MemberwiseClone();
        }
    

        /// <summary>
        /// 订单商品
        /// </summary>
        [Ignore]
        public List<OrderItemProductEntity> Products { get; set; }

        /// <summary>
        /// 订单分类汇总
        /// </summary>
        [Ignore]
        public List<PromotionOrderCategory> Categorys { get; set; }

        /// <summary>
        /// 普通明细
        /// </summary>
        [Ignore]
        public List<OrderItem> NormalItems { get; set; }

        /// <summary>
        /// 原始明细（含赠品明细）
        /// </summary>
        [Ignore]
        public List<OrderItem> OriginalItems { get; set; }

        /// <summary>
        /// 计入的赠品
        /// </summary>
        [Ignore]
        public List<OrderGiftItem> CountingGifts { get; set; }
    }
}
