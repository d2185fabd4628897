namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 充值支付流水合计
    /// </summary>
    public class ReportPayFlowRechargeSummaryData
    {
    }
}
