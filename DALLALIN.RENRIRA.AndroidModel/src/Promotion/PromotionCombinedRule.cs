namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 阶梯/组合规则
    /// </summary>
    public class PromotionCombinedRule
    {
        /// <summary>
        /// 规则编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 规则名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 满足金额（数量）
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 赠品
        /// </summary>
        public List<PromotionGiftProduct> Attach { get; set; } = new List<PromotionGiftProduct>();

        /// <summary>
        /// 组合的搭配规则
        /// </summary>
        public List<PromotionMixRule> Combined { get; set; } = new List<PromotionMixRule>();
    

        /// <summary>
        /// 商品规则作为组合规则
        /// </summary>
        public static implicit operator PromotionCombinedRule(PromotionProduct product)
        {
            return new PromotionCombinedRule() { Id = product.Id, Name = product.Name, Amount = product.Amount };
        }
    }
}
