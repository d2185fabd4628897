using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销赠品（pos_promotion_gift_product）
    /// </summary>
    [Table("pos_promotion_gift_product")]
    public class PromotionGiftProduct : BaseEntity
    {
        /// <summary>
        /// 促销编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 明细编号
        /// </summary>
        public string DetailId { get; set; }

        /// <summary>
        /// 明细后
        /// </summary>
        public int ItemAfter { get; set; }

        /// <summary>
        /// 明细前
        /// </summary>
        public int ItemBefor { get; set; }

        /// <summary>
        /// 明细价格后
        /// </summary>
        public decimal ItemPriceAfter { get; set; }

        /// <summary>
        /// 明细价格前
        /// </summary>
        public int ItemPriceBefor { get; set; }

        /// <summary>
        /// 规则编号
        /// </summary>
        public string RuleId { get; set; }

        /// <summary>
        /// 规格值
        /// </summary>
        public string SpecValue { get; set; }
    }
}
