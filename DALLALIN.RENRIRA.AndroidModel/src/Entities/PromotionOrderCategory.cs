namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销计算的订单分类汇总
    /// </summary>
    public class PromotionOrderCategory
    {
        /// <summary>
        /// 分类编号
        /// </summary>
        public string CategoryId { get; set; }

        /// <summary>
        /// 分类类型
        /// </summary>
        public int CategoryType { get; set; }

        /// <summary>
        /// 合计数量
        /// </summary>
        public decimal TotalQuantity { get; set; }
    }
}
