using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销分类规则（pos_promotion_category）
    /// </summary>
    [Table("pos_promotion_category")]
    public class PromotionCategory : BaseEntity
    {
        /// <summary>
        /// 促销编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        [Ignore]
        public List<decimal> Amounts { get; set; }

        /// <summary>
        /// 分类编号
        /// </summary>
        public string CategoryId { get; set; }

        /// <summary>
        /// 优惠
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// 下金额限
        /// </summary>
        public decimal LowerAmountLimit { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
    }
}
