using DALLALIN.RENRIRA.AndroidClient.Data;

namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 类别销售汇总
    /// </summary>
    public class ReportSaleSummaryCategoryData : SaleProductSaleSummaryData
    {
        /// <summary>
        /// 类别编号
        /// </summary>
        public string CategoryId { get; set; }

        /// <summary>
        /// 类别编码
        /// </summary>
        public string CategoryNo { get; set; }

        /// <summary>
        /// 类别名称
        /// </summary>
        public string CategoryName { get; set; }
    }
}
