using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    /// <summary>
    /// 采购进货明细档实体类
    /// Table:basematerialstandard
    /// </summary>
    public class PurchaseReceiptDetailVModel
    {
        /// <summary>
        /// 数据库表主键
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 租户ID
        /// </summary>
        public string tenantId { get; set; }
        /// <summary>
        /// 采购门店ID
        /// </summary>
        public long storeId { get; set; }
        /// <summary>
        /// 采购门店编码
        /// </summary>
        public string storeNo { get; set; }
        /// <summary>
        /// 采购进货单 ID
        /// </summary>
        public long ticketId { get; set; }
        /// <summary>
        /// 采购进货单编号
        /// </summary>
        public string ticketNo { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public long productId { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string productNo { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// Tax rate used by the noTaxAmount rule: amount / (1 + purchaseTax/100).
        /// </summary>
        public decimal purchaseTax { get; set; }
        /// <summary>
        /// 规格ID
        /// </summary>
        public long specId { get; set; }
        /// <summary>
        /// 规格型号
        /// </summary>
        public string specName { get; set; }
        /// <summary>
        /// An int flag for batch handling; it is not a bool.
        /// </summary>
        public int batchEnabled { get; set; }
        /// <summary>
        /// 基本单位
        /// </summary>
        public long unitId { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string unitName { get; set; }
        /// <summary>
        /// 基本应订数量
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 采购价
        /// 含税
        /// </summary>
        public decimal price { get; set; }
        /// <summary>
        /// 采购金额
        /// </summary>
        public decimal amount { get; set; }
        /// <summary>
        /// 不含税采购价
        /// </summary>
        public decimal noTaxPrice { get; set; }
        /// <summary>
        /// 不含税采购金额
        /// 采购金额 / (1+税率/100)
        /// </summary>
        public decimal noTaxAmount { get; set; }
        /// <summary>
        /// 税额
        /// 采购金额 - 不含税采购金额
        /// </summary>
        public decimal taxAmount { get; set; }
        /// <summary>
        /// 已收数量
        /// </summary>
        public decimal receiveQuantity { get; set; }
        /// <summary>
        /// Has no doc comment, but it is the counterpart of receiveQuantity.
        /// </summary>
        public decimal returnQuantity { get; set; }
        /// <summary>
        /// 采购辅单位数量
        /// </summary>
        public decimal purchaseQuantity { get; set; }
        /// <summary>
        /// 赠品单位ID
        /// </summary>
        public long giftUnitId { get; set; }
        /// <summary>
        /// 赠品单位名称
        /// </summary>
        public string giftUnitName { get; set; }
        /// <summary>
        /// 赠品已收数量
        /// </summary>
        public decimal giftReceiveQuantity { get; set; }
        /// <summary>
        /// 赠品已退数量
        /// </summary>
        public decimal giftReturnQuantity { get; set; }
        /// <summary>
        /// 赠品采购数量
        /// </summary>
        public decimal giftPurchaseQuantity { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 供应商ID
        /// </summary>
        public long supplierId { get; set; }
        /// <summary>
        /// 供应商编码
        /// </summary>
        public string supplierNo { get; set; }
        /// <summary>
        /// 供应商属性
        /// </summary>
        public string managerType { get; set; } 
        /// <summary>
        /// 发货库房ID
        /// </summary>
        public long warehouseId { get; set; }
        /// <summary>
        /// 发货库房编码
        /// </summary>
        public string warehouseNo { get; set; }
        /// <summary>
        /// 商品批号
        /// </summary>
        public string batchNo { get; set; }
        /// <summary>
        /// 商品生产日期
        /// </summary>
        public DateTime productionDate { get; set; }
        /// <summary>
        /// A decimal; no code here links it to productionDate or expiryTime.
        /// </summary>
        public decimal validDays { get; set; }
        /// <summary>
        /// 商品有效期至
        /// </summary>
        public DateTime expiryTime { get; set; }
        /// <summary>
        /// 备用字段1
        /// </summary>
        public string ext1 { get; set; }
        /// <summary>
        /// 备用字段2
        /// </summary>
        public string ext2 { get; set; }
        /// <summary>
        /// 备用字段3
        /// </summary>
        public string ext3 { get; set; }
        /// <summary>
        /// Starts at 0 explicitly.
        /// </summary>
        public int refStatus { get; set; } = 0;
        /// <summary>
        /// A storage location id paired with the code below; neither one is checked against the
        /// other.
        /// </summary>
        public long warehouseStorageId { get; set; }
        public string warehouseStorageCode { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        public string createUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createDate { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        public string modifyUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime modifyDate { get; set; }

        /// <summary>
        /// Has no doc comment; it is kept apart from price, which is the purchase price.
        /// </summary>
        public decimal salePrice {  get; set; }

        /// <summary>
        /// 发货，配送状态（发运状态）
        /// </summary>
        public int dispatchStatus { get; set; }
        /// <summary>
        /// Stored next to dispatchStatus; no code here links the two.
        /// </summary>
        public decimal dispatchQuantity { get; set; }
    }
}
