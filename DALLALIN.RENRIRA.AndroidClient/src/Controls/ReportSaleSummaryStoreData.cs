using DALLALIN.RENRIRA.AndroidClient.Data;

namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 门店销售汇总
    /// </summary>
    public class ReportSaleSummaryStoreData : SaleProductSaleSummaryData
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string StoreName { get; set; }
    }
}
