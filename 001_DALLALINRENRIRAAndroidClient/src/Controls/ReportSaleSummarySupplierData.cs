namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 供应商销售汇总
    /// </summary>
    public class ReportSaleSummarySupplierData
    {
    }
}
