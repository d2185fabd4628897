namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 门店销售汇总
    /// </summary>
    public class ReportSaleSummaryStoreData
    {
    }
}
