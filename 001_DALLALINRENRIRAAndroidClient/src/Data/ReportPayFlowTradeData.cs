namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 交易支付流水
    /// </summary>
    public class ReportPayFlowTradeData
    {
    }
}
