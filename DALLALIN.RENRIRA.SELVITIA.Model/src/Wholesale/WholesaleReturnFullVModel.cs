/*
 * Bundles a return header with its extended lines and builds editable ticket product lines from
 * them. Each product takes the header's store and warehouse, the line's returned quantities and
 * the line's own dates. InitData then snapshots price, stock and dates so later resets go back to
 * these values.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public class WholesaleReturnFullVModel
    {
        public WholesaleReturnExtendVModel ticket {  get; set; }
        public List<WholesaleReturnDetailExtendVModel> details { get; set; }

        /// <summary>
        /// Unlike the order conversion this takes no flag, so every product links back through
        /// sellDetailId. Both ticket and details must be non-null, or a NullReferenceException is
        /// thrown.
        /// </summary>
        public List<WholesaleTicketProductVModel> ConvertToProdcut()
        {
            var products = new List<WholesaleTicketProductVModel>();

            foreach (var detail in details)
            {
                // purchaseSpec is computed from returnQuantity and qty by MathUtil.Divide4Fix, and
                // validDays is cast to int, cutting off any fraction.
                var product = new WholesaleTicketProductVModel
                {
                    refDetailId = detail.sellDetailId,
                    storeId = ticket.storeId,
                    warehouseId = ticket.warehouseId,

                    basePrice = detail.basePrice,
                    batchNo = detail.batchNo,
                    batchStockFlag = detail.batchEnabled,
                    discount = detail.discount,
                    purchaseSpec = MathUtil.Divide4Fix(detail.returnQuantity, detail.qty, 1),
                    quantity = detail.returnQuantity,
                    giftQuantity = detail.returnGiftQuantity,
                    price = detail.price,
                    productId = detail.productId,
                    productName = detail.productName,
                    productNo = detail.productNo,
                    productType = detail.productType,
                    specId = detail.specId,
                    specName = detail.specName,
                    subNo = detail.subNo,
                    unitId = detail.unitId,
                    unitName = detail.unitName,
                    storageAddress = detail.storageAddress,
                    validDays = (int)detail.validDays,
                    warehouseStock = detail.warehouseStock,
                    stockFlag = detail.stockFlag,
                    salePrice = detail.salePrice,
                    saleTax = detail.saleTax,
                    expiryTime = detail.expiryTime,
                    productionDate = detail.productionDate
                };
                // Called after every field is set so the snapshot matches them.
                product.InitData();
                products.Add(product);
            }

            return products;
        }
    }
}
