namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 商品销售汇总
    /// </summary>
    public class ReportSaleSummaryProductData
    {
    }
}
