namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 自动热销商品：时间段内按销售额从高到低的商品
    /// </summary>
    public class AutoHotSellingResponse : BasePagerResponseData<AutoHotSellingProduct>
    {
    }

    /// <summary>
    /// 热销商品的销售统计
    /// </summary>
    public class AutoHotSellingProduct
    {
        public string ProductId { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// 销售数量
        /// </summary>
        public decimal SaleQuantity { get; set; }

        /// <summary>
        /// 销售额
        /// </summary>
        public decimal SaleAmount { get; set; }
    }
}
