namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 操作日志明细
    /// </summary>
    public class ReportOperationLogSummaryDetail
    {
    }
}
