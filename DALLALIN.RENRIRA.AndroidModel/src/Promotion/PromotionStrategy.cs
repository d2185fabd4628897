namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销策略
    /// </summary>
    public class PromotionStrategy
    {
        /// <summary>
        /// 策略类型
        /// </summary>
        public PromotionType Type { get; set; }

        /// <summary>
        /// 促销单据
        /// </summary>
        public PromotionTicket ticket;

        /// <summary>
        /// 商品特例规则
        /// </summary>
        public List<PromotionProduct> Speciaiities { get; set; } = new List<PromotionProduct>();

        /// <summary>
        /// 黑名单规格
        /// </summary>
        public List<ProductSpec> blacks = new List<ProductSpec>();

        /// <summary>
        /// 白名单规格
        /// </summary>
        public List<ProductSpec> whites = new List<ProductSpec>();

        /// <summary>
        /// 阶梯/组合规则
        /// </summary>
        public List<PromotionCombinedRule> Combineds { get; set; } = new List<PromotionCombinedRule>();

        /// <summary>
        /// 搭配规则
        /// </summary>
        public List<PromotionMixRule> Mixs { get; set; } = new List<PromotionMixRule>();

        /// <summary>
        /// 是否有黑名单
        /// </summary>
        public bool HaveBlackList()
        {
            return blacks != null && blacks.Count > 0;
        }

        /// <summary>
        /// 是否有白名单
        /// </summary>
        public bool HaveWhiteList()
        {
            return whites != null && whites.Count > 0;
        }

        /// <summary>
        /// 是否Null
        /// </summary>
        public int IsNull { get; set; }
    }
}
