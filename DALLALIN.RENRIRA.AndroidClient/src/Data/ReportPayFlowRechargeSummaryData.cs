
namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 充值支付流水合计
    /// </summary>
    public class ReportPayFlowRechargeSummaryData
    {
        /// <summary>
        /// 笔数
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal ChargeAmount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal GiftAmount { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal ActualAmount { get; set; }
    }
}
