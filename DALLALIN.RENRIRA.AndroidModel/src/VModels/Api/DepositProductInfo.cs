namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 寄存商品数量
    /// </summary>
    public class DepositProductInfo
    {
        /// <summary>
        /// 寄存单号（按商品统计时为空）
        /// </summary>
        public string DepositNo { get; set; }

        /// <summary>
        /// 寄存时间
        /// </summary>
        public string SetDate { get; set; }

        /// <summary>
        /// 寄存门店
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string ProductNo { get; set; }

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

        /// <summary>
        /// 寄存数量
        /// </summary>
        public decimal DepositQuantity { get; set; }

        /// <summary>
        /// 已取数量
        /// </summary>
        public decimal ReceiveQuantity { get; set; }

        /// <summary>
        /// 剩余数量
        /// </summary>
        public decimal ResidueQuantity { get; set; }
    }
}
