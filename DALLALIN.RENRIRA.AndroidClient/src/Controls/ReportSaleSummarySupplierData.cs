using DALLALIN.RENRIRA.AndroidClient.Data;

namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 供应商销售汇总
    /// </summary>
    public class ReportSaleSummarySupplierData : SaleProductSaleSummaryData
    {
        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string SupplierName { get; set; }
    }
}
