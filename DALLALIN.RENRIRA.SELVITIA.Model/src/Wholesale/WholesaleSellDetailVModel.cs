/*
 * Holds one line of a wholesale sell ticket as a flat property bag with no logic. It carries the
 * ids that tie the line to its ticket and order line, plus product, unit and batch data,
 * quantities, pricing, discount and promotion amounts, supplier and shelf-life dates, and audit
 * fields. Nothing here derives or checks one value from another, so amounts such as baseAmount,
 * discountAmount and saleTaxAmount stay exactly as set. WholesaleSellFullVModel.ConvertToProdcut
 * reads same-named members, including id, orderDetailId, outQuantity, qty, returnQuantity and
 * validDays, from each detail to build ticket product rows.
 */
using System;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// WholesaleSellDetailVModel
    ///</summary>
    public class WholesaleSellDetailVModel
    {
        /// <summary>
        /// The constructor sets nothing, so numbers start at 0, strings at null and dates at
        /// DateTime.MinValue.
        /// </summary>
        public WholesaleSellDetailVModel()
        { }

        public long id { get; set; }
        public string tenantId { get; set; }
        public string refType { get; set; }
        public long ticketId { get; set; }
        public string ticketNo { get; set; }
        /// <summary>
        /// This is text, unlike the numeric id. When ConvertToProdcut runs with isRef false,
        /// refDetailId comes from this value through ToLong. With isRef true, the line's own id is
        /// used instead.
        /// </summary>
        public string orderDetailId { get; set; }
        public long storeId { get; set; }
        public string storeNo { get; set; }
        public long warehouseId { get; set; }
        public string warehouseNo { get; set; }
        public long productId { get; set; }
        public string productNo { get; set; }
        public string subNo { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string customerBarCode { get; set; }
        public long specId { get; set; }
        public string specName { get; set; }
        public string productName { get; set; }
        /// <summary>
        /// 出库单位，统一用辅助单位
        /// </summary>
        public long unitId { get; set; }
        public string unitName { get; set; }
        public decimal saleTax { get; set; }
        /// <summary>
        /// 转化系数，单位=原单位*转率
        /// </summary>
        public decimal lyRate { get; set; }
        /// <summary>
        /// 订货数量，统一换算主单位后
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 光箱数量, 转换到辅助单位
        /// </summary>
        public decimal quantity { get; set; }
        /// <summary>
        /// 销售数量，统一换算主单位后
        /// </summary>
        public decimal outQuantity { get; set; }
        /// <summary>
        /// An int flag rather than a bool; ConvertToProdcut copies it unchanged into
        /// batchStockFlag.
        /// </summary>
        public int batchEnabled { get; set; }
        public string batchNo { get; set; }
        /// <summary>
        /// 赠品数量，换算主单位后
        /// </summary>
        public decimal giftQuantity { get; set; }
        /// <summary>
        /// 赠品出库数量，换算主单位后
        /// </summary>
        public decimal giftOutQuantity { get; set; }
        public decimal originalPrice { get; set; }

        /// <summary>
        /// With isRef true, ConvertToProdcut subtracts this from outQuantity: outQuantity 10 and
        /// returnQuantity 4 give a product quantity of 6.
        /// </summary>
        public decimal returnQuantity { get; set; }
        /// <summary>
        /// This is the gift counterpart of returnQuantity, taken from giftOutQuantity when isRef is
        /// true: gift out 3 and returned 1 give 2.
        /// </summary>
        public decimal returnGiftQuantity { get; set; }
        /// <summary>
        /// The receive quantity, amount, gift quantity and date are kept apart from the return
        /// fields; nothing here links them.
        /// </summary>
        public decimal receiveQuantity { get; set; }
        public decimal receiveAmount { get; set; }
        public decimal giftReceiveQuantity { get; set; }
        public DateTime receiveDate { get; set; }
        /// <summary>
        /// The explicit initializer gives the same 0 an int already defaults to.
        /// </summary>
        public int refStatus { get; set; } = 0;


        /// <summary>
        /// 进价(含税)
        /// </summary>
        public decimal price { get; set; }
        /// <summary>
        /// 进价成本(含税)
        /// </summary>
        public decimal amount { get; set; }
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal discount { get; set; }
        /// <summary>
        /// 折后价，进价(含税)
        /// </summary>
        public decimal basePrice { get; set; }
        /// <summary>
        /// 折扣额
        /// </summary>
        public decimal discountAmount { get; set; }
        /// <summary>
        /// 折扣后金额，进价成本金额
        /// </summary>
        public decimal baseAmount { get; set; }
        /// <summary>
        /// 折后税额
        /// </summary>
        public decimal saleTaxAmount { get; set; }
        /// <summary>
        /// The promotion type is held both as a code and as a display name, and they are set
        /// independently.
        /// </summary>
        public string promotionTypeName { get; set; }
        public string promotionType { get; set; }

        public string promotionId { get; set; }

        /// <summary>
        /// 促销返利金额
        /// </summary>
        public decimal royaltyAmount { get; set; }

        public decimal reRoyaltyAmount { get; set; }

        /// <summary>
        /// These supplier fields use the same names and types as the purchase detail models.
        /// </summary>
        public long supplierId { get; set; }
        public string supplierNo { get; set; }
        public string managerType { get; set; }
        public DateTime productionDate { get; set; }
        /// <summary>
        /// Held as a decimal, but ConvertToProdcut casts it to int, which drops the fraction: 30.9
        /// becomes 30.
        /// </summary>
        public decimal validDays { get; set; }
        public DateTime expiryTime { get; set; }
        public string memo { get; set; }
        public int status { get; set; }

        public int zkStatus { get; set; }
        public DateTime ticketDate { get; set; }
        /// <summary>
        /// Copied unchanged into the product row by ConvertToProdcut.
        /// </summary>
        public int productType { get; set; }
        public long mainSpecId { get; set; }
        /// <summary>
        /// Audit fields; nothing here fills them.
        /// </summary>
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }

        //商品成本金额，更改后的函数库，下期再用
        public decimal costAmount { get; set; }
        //商品利润金额，更改后的函数库，下期再用
        public decimal profitAmount { get; set; }
        //商品利润率，更改后的函数库，下期再用
        public decimal profitRate { get; set; }
        //成本价 = 进价 - 利润，点击明细页面的现金按钮后，收不可见
        public decimal costPrice { get; set; }
    }
}
