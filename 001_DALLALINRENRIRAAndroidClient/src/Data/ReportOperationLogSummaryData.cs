namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 操作日志汇总
    /// </summary>
    public class ReportOperationLogSummaryData
    {
    }
}
