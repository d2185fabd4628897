namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 商品销售合计
    /// </summary>
    public class SaleProductSaleSummaryData
    {
        /// <summary>
        /// 销售数量（退货为负）
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 销售金额（优惠前）
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivableAmount { get; set; }

        /// <summary>
        /// 成本金额（进价 × 数量）
        /// </summary>
        public decimal CostAmount { get; set; }

        /// <summary>
        /// 单数
        /// </summary>
        public int OrderCount { get; set; }

        /// <summary>
        /// 毛利
        /// </summary>
        public decimal ProfitAmount => ReceivableAmount - CostAmount;
    }
}
