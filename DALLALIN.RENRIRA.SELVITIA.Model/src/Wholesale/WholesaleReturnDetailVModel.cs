/*
 * Holds one line of a wholesale return. It records the ticket and the sold line it refers to,
 * store and warehouse, and product, unit, spec and batch. It also holds quantities ordered,
 * shipped and returned, prices, discounts and tax, shelf-life dates, and cost and profit figures.
 * WholesaleReturnDetailExtendVModel adds stock and price fields, and WholesaleReturnFullVModel
 * converts those lines into ticket products.
 */
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// 批发退货明细
    /// </summary>
    public class WholesaleReturnDetailVModel
    {
        public WholesaleReturnDetailVModel()
        {
        }

        public long id { get; set; }
        public string tenantId { get; set; }
        public string refType { get; set; }
        public long ticketId { get; set; }
        public string ticketNo { get; set; }
        /// <summary>
        /// Id of the sold detail line this return refers to; conversion copies it into the
        /// product's refDetailId.
        /// </summary>
        public long sellDetailId { get; set; }
        public long storeId { get; set; }
        public string storeNo { get; set; }
        public long warehouseId { get; set; }
        public string warehouseNo { get; set; }
        public long productId { get; set; }
        public string productNo { get; set; }
        public string subNo { get; set; }
        public string customerBarCode { get; set; }
        public string productName { get; set; }
        public long unitId { get; set; }
        public string unitName { get; set; }
        public long specId { get; set; }
        public string specName { get; set; }
        public decimal saleTax { get; set; }
        public decimal lyRate { get; set; }
        public int batchEnabled { get; set; }
        public string batchNo { get; set; }
        /// <summary>
        /// Used with returnQuantity to derive the product's purchaseSpec through
        /// MathUtil.Divide4Fix.
        /// </summary>
        public decimal qty { get; set; }
        public decimal quantity { get; set; }
        public decimal outQuantity { get; set; }
        /// <summary>
        /// Conversion turns returnQuantity and returnGiftQuantity, not quantity, into the product's
        /// quantity and giftQuantity.
        /// </summary>
        public decimal returnQuantity { get; set; }
        public decimal returnGiftQuantity { get; set; }
        public decimal originalPrice { get; set; }
        public decimal discount { get; set; }
        public decimal discountAmount { get; set; }
        public decimal price { get; set; }
        public decimal amount { get; set; }
        public decimal basePrice { get; set; }
        public decimal baseAmount { get; set; }
        public decimal saleTaxAmount { get; set; }
        public string promotionTypeName { get; set; }
        public string promotionType { get; set; }
        public string promotionId { get; set; }
        public long supplierId { get; set; }
        public string supplierNo { get; set; }
        public string managerType { get; set; }
        /// <summary>
        /// Conversion copies productionDate and expiryTime as they are, while order conversion
        /// derives its dates from today.
        /// </summary>
        public DateTime productionDate { get; set; }
        /// <summary>
        /// Decimal here, but product lines keep an int. Conversion casts with (int), which drops
        /// any fraction, so 7.9 becomes 7.
        /// </summary>
        public decimal validDays { get; set; }
        public DateTime expiryTime { get; set; }
        public string reason { get; set; }
        public string memo { get; set; }
        public int status { get; set; }
        public int zkStatus { get; set; }
        public DateTime ticketDate { get; set; }
        public int productType { get; set; }
        public long mainSpecId { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
        public decimal costAmount { get; set; }
        public decimal profitAmount { get; set; }
        public decimal profitRate { get; set; }
        public decimal costPrice { get; set; }
    }
}
