using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory
{
    /// <summary>
    /// 商品批次库存
    /// </summary>
    public class ProductBatchStockVModel
    {
        /// <summary>
        /// 商品批次库存表标识
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 租户标识
        /// </summary>
        public string tenantId { get; set; }
        /// <summary>
        /// 门店标识
        /// </summary>
        public long storeId { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string storeNo { get; set; }
        /// <summary>
        /// 批次号
        /// </summary>
        public string batchNo { get; set; }
        /// <summary>
        /// 仓库标识
        /// </summary>
        public long warehouseId { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string warehouseNo { get; set; }
        /// <summary>
        /// 货品标识
        /// </summary>
        public long productId { get; set; }
        /// <summary>
        /// 货品编号
        /// </summary>
        public string productNo { get; set; }
        /// <summary>
        /// 货品名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// 规格标识
        /// </summary>
        public long specId { get; set; }
        /// <summary>
        /// 规格名称
        /// </summary>
        public string specName { get; set; }
        /// <summary>
        /// 批次启用(0未启用1是启用)
        /// </summary>
        public int batchEnabled { get; set; }
        /// <summary>
        /// 主单位标识
        /// </summary>
        public long unitId { get; set; }
        /// <summary>
        /// 主单位名称
        /// </summary>
        public string unitName { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 生产日期
        /// </summary>
        public DateTime productionDate { get; set; }
        /// <summary>
        /// 保质期天数
        /// </summary>
        public decimal validDays { get; set; }
        /// <summary>
        /// 到期日期
        /// </summary>
        public DateTime expiryTime { get; set; }
        /// <summary>
        /// 批次价格
        /// </summary>
        public decimal price { get; set; }
        /// <summary>
        /// 当前批次库存总数量
        /// </summary>
        public decimal quantity { get; set; }
        /// <summary>
        /// 批次库存金额
        /// </summary>
        public decimal amount { get; set; }
        /// <summary>
        /// 当前批次剩余数量
        /// </summary>
        public decimal remainQuantity { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 扩展信息1
        /// </summary>
        public string ext1 { get; set; }
        /// <summary>
        /// 扩展信息2
        /// </summary>
        public string ext2 { get; set; }
        /// <summary>
        /// 扩展信息3
        /// </summary>
        public string ext3 { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string createUser { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createDate { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string modifyUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime modifyDate { get; set; }
    }
}
