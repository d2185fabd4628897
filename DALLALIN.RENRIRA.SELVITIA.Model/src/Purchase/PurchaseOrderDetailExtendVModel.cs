namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    /// <summary>
    /// A purchase order line plus extra display fields such as stock and last price, which are not
    /// saved with the order line.
    /// </summary>
    public class PurchaseOrderDetailExtendVModel : PurchaseOrderDetailVModel
    {
        /// <summary>
        /// 商品子编码
        /// </summary>
        public string subNo {  get; set; }
        /// <summary>
        /// 库位
        /// </summary>
        public string storageAddress { get; set; }
        /// <summary>
        /// 采购规格数量
        /// </summary>
        public decimal  purchaseSpec { get; set; }

        /// <summary>
        /// 库存
        /// </summary>
        public decimal warehouseStock { get; set; }
        /// <summary>
        /// 上次采购价
        /// </summary>
        public decimal basePurPrice { get; set; }
        /// <summary>
        /// 默认零售价
        /// </summary>
        public decimal salePrice { get; set; }
        /// <summary>
        /// 保质期
        /// </summary>
        public decimal validDays { get; set; }
    }
}
