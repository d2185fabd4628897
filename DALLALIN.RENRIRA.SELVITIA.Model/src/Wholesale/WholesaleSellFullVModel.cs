/*
 * Bundles a wholesale sell ticket header with its detail lines and turns them into ticket product
 * rows. ConvertToProdcut walks details in order and builds one WholesaleTicketProductVModel per
 * line. Store and warehouse come from the header and everything else from the line. The isRef flag
 * picks which id becomes refDetailId and whether quantities are net of returns. Each row runs
 * InitData only after all of its values are copied.
 */
using System.Collections.Generic;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public class WholesaleSellFullVModel
    {
        /// <summary>
        /// This is read only inside the loop, for storeId and warehouseId. With an empty details
        /// list it is never touched.
        /// </summary>
        public WholesaleSellExtendVModel ticket { get; set; }
        /// <summary>
        /// Unlike the purchase Full models, this has no initializer and starts null. The foreach in
        /// ConvertToProdcut throws on null, so it must be assigned before conversion.
        /// </summary>
        public List<WholesaleSellDetailExtendVModel> details { get; set; }

        /// <summary>
        /// 将批发销售订货单转换为商品详情
        /// </summary>
        /// <returns></returns>
        public List<WholesaleTicketProductVModel> ConvertToProdcut(bool isRef=false)
        {
            // The result holds one entry per detail in detail order; empty details yield an empty
            // list.
            List<WholesaleTicketProductVModel> products = new List<WholesaleTicketProductVModel>();
            foreach (WholesaleSellDetailExtendVModel detail in this.details)
            {
                // With isRef true, refDetailId is the detail id and the quantities are net of
                // returns. With isRef false, refDetailId is orderDetailId parsed, and the full out
                // quantities are used. purchaseSpec is outQuantity divided by qty through
                // Divide4Fix.
                WholesaleTicketProductVModel product = new WholesaleTicketProductVModel
                {
                    refDetailId = isRef == true ? detail.id : detail.orderDetailId.ToLong(),
                    storeId = this.ticket.storeId,
                    warehouseId = this.ticket.warehouseId,
                    basePrice = detail.basePrice,
                    batchNo = detail.batchNo,
                    batchStockFlag = detail.batchEnabled,
                    discount = detail.discount,
                    purchaseSpec = MathUtil.Divide4Fix(detail.outQuantity, detail.qty),
                    quantity = isRef == true ? detail.outQuantity - detail.returnQuantity : detail.outQuantity,
                    giftQuantity = isRef == true ? detail.giftOutQuantity - detail.returnGiftQuantity : detail.giftOutQuantity,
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
                // This runs after the initializer, so InitData sees every copied value, including
                // the isRef-adjusted quantities.
                product.InitData();
                products.Add(product);
            }
            // The caller gets a new list; changing it does not alter details.
            return products;
        }
    }
}
