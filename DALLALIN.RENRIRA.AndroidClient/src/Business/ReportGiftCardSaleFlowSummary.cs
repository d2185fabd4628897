namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 购物卡售卡流水合计
    /// </summary>
    public class ReportGiftCardSaleFlowSummary
    {
        /// <summary>
        /// 售卡笔数
        /// </summary>
        public int SaleCount { get; set; }

        /// <summary>
        /// 售卡金额
        /// </summary>
        public decimal SaleAmount { get; set; }

        /// <summary>
        /// 支付笔数
        /// </summary>
        public int PayCount { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmount { get; set; }
    }
}
