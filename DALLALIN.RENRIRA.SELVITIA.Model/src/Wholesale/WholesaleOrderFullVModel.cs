/*
 * Bundles an order header with its extended detail lines and turns them into editable ticket
 * product lines. ConvertToProdcut walks the details in order. It copies store and warehouse from
 * the header and product, price and batch fields from each detail. It then calls InitData so each
 * product records its starting price, stock and dates for later resets.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public class WholesaleOrderFullVModel
    {
        public WholesaleOrderExtendVModel ticket {  get; set; }
        public List<WholesaleOrderDetailExtendVModel> details { get; set; }

        /// <summary>
        /// With isRef true, each product points back to its detail id and takes only the quantity
        /// not yet shipped. Otherwise refDetailId is 0 and the full quantities are copied. Both
        /// details and ticket must be non-null, or the loop throws a NullReferenceException.
        /// </summary>
        public List<WholesaleTicketProductVModel> ConvertToProdcut(bool isRef = false)
        {
            var products = new List<WholesaleTicketProductVModel>();

            // One date is taken for every line, so each production date is today and each expiry
            // is today plus that line's validDays; validDays 30 gives an expiry 30 days ahead.
            var currentDate = DateTime.Today;
            foreach (var detail in details)
            {
                // With isRef, quantity 10 and outQuantity 4 leave 6, and gift quantities are
                // reduced the same way. purchaseSpec comes from MathUtil.Divide4Fix on the
                // detail's full quantity and qty, not on the remaining amount.
                var product = new WholesaleTicketProductVModel
                {
                    refDetailId = isRef ? detail.id : 0,
                    storeId = ticket.storeId,
                    warehouseId = ticket.warehouseId,

                    basePrice = detail.basePrice,
                    batchNo = detail.batchNo,
                    batchStockFlag = detail.batchEnabled,
                    discount = detail.discount,
                    quantity = isRef ? detail.quantity - detail.outQuantity : detail.quantity,
                    giftQuantity = isRef ? detail.giftQuantity - detail.giftOutQuantity : detail.giftQuantity,
                    price = detail.price,
                    productId = detail.productId,
                    productName = detail.productName,
                    productNo = detail.productNo,
                    productType = detail.productType,
                    purchaseSpec = MathUtil.Divide4Fix(detail.quantity, detail.qty, 1),
                    specId = detail.specId,
                    specName = detail.specName,
                    subNo = detail.subNo,
                    unitId = detail.unitId,
                    unitName = detail.unitName,
                    storageAddress = detail.storageAddress,
                    validDays = detail.validDays,
                    warehouseStock = detail.warehouseStock,
                    stockFlag = detail.stockFlag,
                    salePrice = detail.salePrice,
                    saleTax = detail.saleTax,
                    expiryTime = currentDate.AddDays(detail.validDays),
                    productionDate = currentDate
                };
                // InitData must follow the initializer so its snapshot holds the values just
                // copied, which ResumeInitData later restores.
                product.InitData();
                products.Add(product);
            }

            return products;
        }
    }
}
