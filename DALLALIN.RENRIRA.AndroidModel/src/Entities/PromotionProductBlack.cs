using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销黑名单商品（pos_promotion_product_black）
    /// </summary>
    [Table("pos_promotion_product_black")]
    public class PromotionProductBlack : BaseEntity
    {
        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 促销编号
        /// </summary>
        public string PromotionId { get; set; }
    }
}
