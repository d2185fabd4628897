namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// Return line with the stock and price fields the return conversion copies.
    /// </summary>
    public class WholesaleReturnDetailExtendVModel:WholesaleReturnDetailVModel
    {
        /// <summary>
        /// 库存标志
        /// </summary>
        public int stockFlag { get; set; }
        /// <summary>
        /// 存储地址
        /// </summary>
        public string storageAddress { get; set; }
        /// <summary>
        /// 销售价
        /// </summary>
        public decimal salePrice { get; set; }
        /// <summary>
        /// 仓库库存
        /// </summary>
        public decimal warehouseStock { get; set; }
    }
}
