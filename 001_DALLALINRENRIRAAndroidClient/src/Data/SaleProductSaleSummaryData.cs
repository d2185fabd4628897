namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 商品销售合计
    /// </summary>
    public class SaleProductSaleSummaryData
    {
    }
}
