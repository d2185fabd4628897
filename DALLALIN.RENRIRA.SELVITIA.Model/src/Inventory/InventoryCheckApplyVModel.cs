using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory
{
    /// <summary>
    /// Header of a stocktake request. type, status and auditStatus are raw int codes as listed on
    /// each field.
    /// </summary>
    public class InventoryCheckApplyVModel
    {
        /// <summary>
        /// 库存盘点申请单标识
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 租户标识
        /// </summary>
        public string tenantId { get; set; }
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
        /// 门店名称
        /// </summary>
        public string storeName { get; set; }
        /// <summary>
        /// 盘点申请单号
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 仓库标识
        /// </summary>
        public long warehouseId { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string warehouseNo { get; set; }
        /// <summary>
        /// 仓库名称
        /// </summary>
        public string warehouseName { get; set; }
        /// <summary>
        /// 计划开始日期
        /// </summary>
        public DateTime startDate { get; set; }
        /// <summary>
        /// 计划完成日期
        /// </summary>
        public DateTime endDate { get; set; }
        /// <summary>
        /// 类型0明盘1暗盘2快盘3红冲
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// 状态0待盘点1：部分盘点2盘点完成
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 审核状态(0未审核 1审核通过2拒绝)
        /// </summary>
        public int auditStatus { get; set; }
        /// <summary>
        /// 申请人
        /// </summary>
        public string setMan { get; set; }
        /// <summary>
        /// 申请日期
        /// </summary>
        public DateTime setDate { get; set; }
        /// <summary>
        /// 盘点人
        /// </summary>
        public string checkMan { get; set; }
        /// <summary>
        /// 实际完成日期
        /// </summary>
        public DateTime checkDate { get; set; }
        /// <summary>
        /// 备注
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
        /// 打印次数
        /// </summary>
        public int printNum { get; set; }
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
