/*
 * Describes one product as offered on a wholesale ticket: store and warehouse, product identity
 * and spec, unit, stock and batch flags, and shelf life in days. It also holds sale price, base
 * price, deal price, discount, conversion factor, tax rate and current warehouse stock.
 * WholesaleTicketProductVModel extends it with quantities, derived amounts and reset snapshots.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public class WholesaleProductVModel
    {
        public long storeId { get; set; }
        public long warehouseId { get; set; }
        public long productId { get; set; }
        public string productNo { get; set; }
        public string subNo { get; set; }
        public string productName { get; set; }
        public int productType { get; set; }
        public long specId { get; set; }
        public string specName { get; set; }
        public long unitId { get; set; }
        public string unitName { get; set; }
        /// <summary>
        /// 库存标志
        /// </summary>
        public int stockFlag { get; set; }
        /// <summary>
        /// Both conversion methods fill this from the detail's batchEnabled.
        /// </summary>
        public int batchStockFlag { get; set; }
        /// <summary>
        /// Shelf life in days. InitValidDateRange treats values above zero as a real range and
        /// otherwise uses Consts.NullDate.
        /// </summary>
        public int validDays { get; set; }
        /// <summary>
        /// 销售价
        /// </summary>
        public decimal salePrice { get; set; }
        /// <summary>
        /// 零售价
        /// </summary>
        public decimal basePrice { get; set; }
        /// <summary>
        /// 成交价
        /// </summary>
        public decimal price { get; set; }
        /// <summary>
        /// 总折扣额（存盘字段）
        /// </summary>
        public decimal discount { get; set; }
        /// <summary>
        /// 换算系数
        /// </summary>
        public decimal purchaseSpec { get; set; }
        /// <summary>
        /// 销项税率
        /// </summary>
        public decimal saleTax { get; set; }
        /// <summary>
        /// 仓库对应的产品库存
        /// </summary>
        public decimal warehouseStock { get; set; }
        public string storageAddress { get; set; }
    }
}
