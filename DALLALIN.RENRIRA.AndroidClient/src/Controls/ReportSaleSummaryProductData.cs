using DALLALIN.RENRIRA.AndroidClient.Data;

namespace DALLALIN.RENRIRA.AndroidClient.Controls
{
    /// <summary>
    /// 商品销售汇总
    /// </summary>
    public class ReportSaleSummaryProductData : SaleProductSaleSummaryData
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// 自编码
        /// </summary>
        public string SubNo { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string SpecName { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// 品牌
        /// </summary>
        public string BrandName { get; set; }
    }
}
