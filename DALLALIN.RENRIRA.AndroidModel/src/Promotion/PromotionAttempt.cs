namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销尝试：一张促销单据用于一个订单时的计算上下文
    /// </summary>
    public class PromotionAttempt
    {
        /// <summary>
        /// 订单、促销单据及已参与的促销
        /// </summary>
        public PromotionAttemptOrder ftOfOrder;

        /// <summary>
        /// 促销编号
        /// </summary>
        public string promotionId;

        /// <summary>
        /// 特价策略
        /// </summary>
        public PromotionStrategy stategyOfSpeicaility;

        /// <summary>
        /// 已应用的促销商品规则
        /// </summary>
        public List<PromotionProduct> ApplyPromotionList { get; set; } = new List<PromotionProduct>();

        /// <summary>
        /// 单据的各类策略
        /// </summary>
        public List<PromotionStrategy> Strategies { get; set; } = new List<PromotionStrategy>();

        /// <summary>
        /// 取指定类型的策略，没有时返回null
        /// </summary>
        public PromotionStrategy ByStrategy(PromotionType type)
        {
            return Strategies?.FirstOrDefault(x => x.Type == type);
        }
    }
}
