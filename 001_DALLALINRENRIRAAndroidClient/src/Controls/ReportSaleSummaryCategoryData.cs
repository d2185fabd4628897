namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 类别销售汇总
    /// </summary>
    public class ReportSaleSummaryCategoryData
    {
    }
}
