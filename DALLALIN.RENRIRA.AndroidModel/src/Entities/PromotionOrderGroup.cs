namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 整单促销方案：一张促销方案在订单上的促销记录
    /// </summary>
    public class PromotionOrderGroup
    {
        /// <summary>
        /// 促销方案编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 方案名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 方案类型
        /// </summary>
        public string PromotionPlan { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// 是否取消（不参与本单）
        /// </summary>
        public bool Cancelled { get; set; }

        /// <summary>
        /// 方案的促销记录
        /// </summary>
        public List<PromotionOrder> Promotions { get; set; } = new List<PromotionOrder>();
    }
}
