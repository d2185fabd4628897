using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory
{
    /// <summary>
    /// A quick-stocktake ticket. details starts as an empty list, never null, so callers can add
    /// rows directly.
    /// </summary>
    public class QucikInventoryDetailVModel
    {
        /// <summary>
        /// 盘点单标识
        /// </summary>
        public long ticketId { get; set; }
        /// <summary>
        /// 盘点单号
        /// </summary>
        public string ticketNo { get; set; }
        /// <summary>
        /// 状态0盘库中1完成
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 盘点申请单号
        /// </summary>
        public string checkNo { get; set; }
        /// <summary>
        /// 仓库标识
        /// </summary>
        public long warehouseId { get; set; }
        /// <summary>
        /// 仓库名称
        /// </summary>
        public string warehouseName { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 明细集合
        /// </summary>
        public List<Dictionary<string, object>> details { get; set; } = new List<Dictionary<string, object>>();
    }
}
