using DALLALIN.RENRIRA.AndroidClient.Data;

namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 品牌销售汇总
    /// </summary>
    public class ReportSaleSummaryBrandData : SaleProductSaleSummaryData
    {
        /// <summary>
        /// 品牌编号
        /// </summary>
        public string BrandId { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName { get; set; }
    }
}
