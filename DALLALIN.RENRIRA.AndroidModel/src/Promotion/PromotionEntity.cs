namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销单据及其规则
    /// </summary>
    public class PromotionEntity
    {
        /// <summary>
        /// 促销单据
        /// </summary>
        public PromotionTicket Ticket { get; set; }

        /// <summary>
        /// 商品规则
        /// </summary>
        public List<PromotionProduct> Products { get; set; }

        /// <summary>
        /// 品牌规则
        /// </summary>
        public List<PromotionBrand> Brands { get; set; }

        /// <summary>
        /// 分类规则
        /// </summary>
        public List<PromotionCategory> Categorys { get; set; }

        /// <summary>
        /// 赠品
        /// </summary>
        public List<PromotionGiftProduct> GiftProducts { get; set; }

        /// <summary>
        /// 搭配规则
        /// </summary>
        public List<PromotionMixRule> MixRules { get; set; }

        /// <summary>
        /// 黑名单商品
        /// </summary>
        public List<PromotionProductBlack> ProductBlacks { get; set; }

        /// <summary>
        /// 命中的阶梯规则
        /// </summary>
        public PromotionCombinedRule Strategy { get; set; }

        /// <summary>
        /// 阶梯规则
        /// </summary>
        public List<PromotionCombinedRule> Combineds { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }
    

        /// <summary>
        /// 单个商品规则作为促销实体
        /// </summary>
        public static implicit operator PromotionEntity(PromotionProduct product)
        {
            return new PromotionEntity() { Products = new List<PromotionProduct>() { product } };
        }
    }
}
