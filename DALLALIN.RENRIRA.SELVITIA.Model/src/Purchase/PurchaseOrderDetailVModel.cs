using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    /// <summary>
    /// 采购订货明细档实体类
    /// Table:basematerialstandard
    /// </summary>
    public class PurchaseOrderDetailVModel
    {
        /// <summary>
        /// 数据库表主键
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 租户 ID
        /// </summary>
        public string tenantId { get; set; }
        /// <summary>
        /// Store fields have no doc comments, but they are public like the rest and take part in
        /// any serialization.
        /// </summary>
        public long storeId { get; set; }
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
        /// The tax rate used in the noTaxAmount rule below, taken as a percentage. Example: an
        /// amount of 113 at a rate of 13 gives 100 without tax and 13 of tax.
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
        /// 采购数量
        /// </summary>
        public decimal quantity { get; set; }
        /// <summary>
        /// 采购价(含税)  
        /// </summary>
        public decimal price { get; set; }
        /// <summary>
        /// 采购金额(含税) 
        /// </summary>
        public decimal amount { get; set; }
        /// <summary>
        /// 不含税采购价
        /// </summary>
        public decimal noTaxPrice { get; set; }
        /// <summary>
        /// 不含税采购金额 = 采购金额 / (1+税率/100)
        /// </summary>
        public decimal noTaxAmount { get; set; }
        /// <summary>
        /// 税额 =  采购金额 - 不含税采购金额
        /// </summary>
        public decimal taxAmount { get; set; }
        /// <summary>
        /// 已收数量   仅同步采购订货单
        /// </summary>
        public decimal receiveQuantity { get; set; }
        /// <summary>
        /// 已退数量    仅同步采购订货单
        /// </summary>
        public decimal returnQuantity { get; set; }
        /// <summary>
        /// 赠品单位ID
        /// </summary>
        public long giftUnitId { get; set; }
        /// <summary>
        /// 赠品单位名称
        /// </summary>
        public string giftUnitName { get; set; }

        
        /// <summary>
        /// 赠品数量
        /// </summary>
        public decimal giftQuantity { get; set; }
        /// <summary>
        /// 赠品已收数量   仅同步采购订货单
        /// </summary>
        public decimal giftReceiveQuantity { get; set; }
        /// <summary>
        /// 赠品已退数量   仅同步采购订货单
        /// </summary>
        public decimal giftReturnQuantity { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }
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
        /// 0 means not yet handled, as set explicitly by the initializer.
        /// </summary>
        public int refStatus { get; set; } = 0;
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
    }
}
