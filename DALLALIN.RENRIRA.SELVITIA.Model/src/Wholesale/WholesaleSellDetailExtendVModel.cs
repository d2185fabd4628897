/*
 * Adds stock flag, sale price, storage address and warehouse stock to order detail lines and to
 * sold detail lines. WholesaleOrderDetailExtendVModel also adds validDays. It is the detail type
 * that WholesaleOrderFullVModel reads when building products.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public class WholesaleOrderDetailExtendVModel:WholesaleOrderDetailVModel
    {
        /// <summary>
        /// 库存标志
        /// </summary>
        public int stockFlag { get; set; }
        public decimal salePrice {  get; set; }

        /// <summary>
        /// Order conversion adds this many days to today for the expiry date; 0 gives an expiry of
        /// today.
        /// </summary>
        public int validDays { get; set; }
        public string storageAddress { get; set; }

        /// <summary>
        /// 仓库对应的产品库存
        /// </summary>
        public decimal warehouseStock { get; set; }
    }

    public class WholesaleSellDetailExtendVModel:WholesaleSellDetailVModel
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
