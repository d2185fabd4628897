using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销搭配规则（pos_promotion_mix_rule）
    /// </summary>
    [Table("pos_promotion_mix_rule")]
    public class PromotionMixRule : BaseEntity
    {
        /// <summary>
        /// 优惠
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// 促销编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 最终编号
        /// </summary>
        public string FinalId { get; set; }

        /// <summary>
        /// 下数量限
        /// </summary>
        public decimal LowerQuantityLimit { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 最终价格
        /// </summary>
        public decimal FinalPrice { get; set; }

        /// <summary>
        /// 下价格
        /// </summary>
        public decimal LowerPrice { get; set; }

        /// <summary>
        /// 原编号
        /// </summary>
        public string OriginId { get; set; }
    

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }
    }
}
