using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 营业日报-优惠
    /// </summary>
    public class BusinessDayReportDiscountItem
    {
        /// <summary>
        /// 优惠类型
        /// </summary>
        public PromotionType PromotionType { get; set; }

        /// <summary>
        /// 单数
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 优惠方式（类型名，与交班单的优惠汇总相同）
        /// </summary>
        public string Name => PromotionType.ToString();
    }
}
