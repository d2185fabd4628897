
namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 交易支付流水合计
    /// </summary>
    public class ReportPayFlowTradeSummaryData
    {
        /// <summary>
        /// 笔数
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }
    }
}
