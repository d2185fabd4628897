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
        public List<OrderGiftItem> GiftProducts { get; set; }

        /// <summary>
        /// 分摊（金额，促销规则）
        /// </summary>
        [Ignore]
        public List<Tuple<decimal, PromotionEntity>> SplitList { get; set; }

        /// <summary>
        /// 浅复制
        /// </summary>
        public PromotionOrder Clone()
        {
            return (PromotionOrder)MemberwiseClone();
        }
    }
}
