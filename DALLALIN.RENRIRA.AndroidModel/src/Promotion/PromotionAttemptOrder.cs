namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销尝试的订单上下文
    /// </summary>
    public class PromotionAttemptOrder
    {
        /// <summary>
        /// 订单
        /// </summary>
        public PromotionOrder order;

        /// <summary>
        /// 促销单据
        /// </summary>
        public PromotionTicket ticket;

        /// <summary>
        /// 已参与的整单促销
        /// </summary>
        public List<PromotionOrder> attendPromotions = new List<PromotionOrder>();
    }
}
