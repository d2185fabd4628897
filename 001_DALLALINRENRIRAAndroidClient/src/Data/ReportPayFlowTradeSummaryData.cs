namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 交易支付流水合计
    /// </summary>
    public class ReportPayFlowTradeSummaryData
    {
    }
}
