namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 品牌销售汇总
    /// </summary>
    public class ReportSaleSummaryBrandData
    {
    }
}
