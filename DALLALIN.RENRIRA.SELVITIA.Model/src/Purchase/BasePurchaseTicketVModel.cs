using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    /// <summary>
    /// Shared header fields for purchase orders, receipts and returns. The only logic is in the
    /// property defaults.
    /// </summary>
    public class BasePurchaseTicketVModel
    {
        /// <summary>
        /// 0 until assigned, because it is a long.
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 租户 ID
        /// </summary>
        public string tenantId { get; set; }
        /// <summary>
        /// 购方门店ID
        /// </summary>
        public long storeId { get; set; }
        /// <summary>
        /// 购方门店编码
        /// </summary>
        public string storeNo { get; set; }
        /// <summary>
        /// 购方库房ID
        /// </summary>
        public long warehouseId { get; set; }
        /// <summary>
        /// 购方库房编码
        /// </summary>
        public string warehouseNo { get; set; }
        /// <summary>
        /// 数据加工类型：采购:0；生产订单-非委外:1001；生产订单-委外:1002
        /// </summary>
        public string sourceSign { get; set; }
        /// <summary>
        /// 单据编号
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 供应商ID
        /// </summary>
        public long supplierId { get; set; }
        /// <summary>
        /// 供应商编码
        /// </summary>
        public string supplierNo { get; set; }
        /// <summary>
        /// 供应商属性：普通供应商:Normal；生产工单供应商:Productive；制造商:Manufacturer。
        /// </summary>
        public string managerType { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 采购员
        /// </summary>
        public string purchaseUser { get; set; }
        /// <summary>
        /// 制单人ID
        /// </summary>
        public string setMan { get; set; }
        /// <summary>
        /// 制单日期
        /// </summary>
        public DateTime setDate { get; set; }
        /// <summary>
        /// 审核人ID
        /// </summary>
        public string confirmUser { get; set; }
        /// <summary>
        /// 审核日期
        /// </summary>
        public DateTime confirmDate { get; set; }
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
        /// 打印次数
        /// </summary>
        public int printNum { get; set; }
    }
}
