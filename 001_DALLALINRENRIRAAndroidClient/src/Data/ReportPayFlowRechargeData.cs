namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 充值支付流水
    /// </summary>
    public class ReportPayFlowRechargeData
    {
    }
}
