namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    /// <summary>
    /// A purchase return line plus display fields not stored with the line.
    /// </summary>
    public class PurchaseReturnDetailExtendVModel : PurchaseReturnDetailVModel
    {
        /// <summary>
        /// 商品子编码
        /// </summary>
        public string subNo { get; set; }
        /// <summary>
        /// 库位
        /// </summary>
        public string storageAddress { get; set; }
        /// <summary>
        /// 采购规格数量
        /// </summary>
        public decimal purchaseSpec { get; set; }

        /// <summary>
        /// 库存
        /// </summary>
        public decimal warehouseStock { get; set; }
        /// <summary>
        /// 上次采购价
        /// </summary>
        public decimal basePurPrice { get; set; }
    }
}
