using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory
{
    /// <summary>
    /// One product line of a stocktake. qty is the stock on hand and checkQuantity is the counted
    /// amount. stockQuantity is described as the difference between them.
    /// </summary>
    public class InventoryCheckDetailVModel
    {
        /// <summary>
        /// 库存盘点申请单与库存盘点单关联表标识
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 来源标记 0自建 1云仓
        /// </summary>
        public string sourceSign { get; set; }
        /// <summary>
        /// 门店标识
        /// </summary>
        public long storeId { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string storeNo { get; set; }
        /// <summary>
        /// 仓库标识
        /// </summary>
        public long warehouseId { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string warehouseNo { get; set; }
        /// <summary>
        /// 盘点申请单标识
        /// </summary>
        public long checkId { get; set; }
        /// <summary>
        /// 盘点申请单号
        /// </summary>
        public string checkNo { get; set; }
        /// <summary>
        /// 盘点单标识
        /// </summary>
        public long ticketId { get; set; }
        /// <summary>
        /// 盘点单号
        /// </summary>

        public string ticketNo { get; set; }

        /// <summary>
        /// 货品标识
        /// </summary>

        public long productId { get; set; }
        /// <summary>
        /// 货品编号
        /// </summary>

        public string productNo { get; set; }
        /// <summary>
        /// 副单位商品编码
        /// </summary>
        public string subNo { get; set; }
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
        /// 库存单位标识
        /// </summary>
        public long unitId { get; set; }
        /// <summary>
        /// 库存单位名称
        /// </summary>

        public string unitName { get; set; }
        /// <summary>
        /// 库存数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 盘点数量
        /// </summary>
        public decimal checkQuantity { get; set; }
        /// <summary>
        /// 盘点差异数量
        /// </summary>
        public decimal stockQuantity { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 批次号
        /// </summary>

        public string batchNo { get; set; }
        /// <summary>
        /// 批次启用
        /// </summary>
        public int batchEnabled { get; set; }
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
