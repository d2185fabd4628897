using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory
{
    /// <summary>
    /// Paged stock-take query by number, type, status, store and warehouse.
    /// </summary>
    public class InventoryListRequest : BasePageRequest
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string checkNo { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public List<int> statuses { get; set; }

        /// <summary>
        /// 审核状态（1：审核 0：未审核）
        /// </summary>
        public int auditStatus { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public long storeId { get; set; }

        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// Type and status default to -1 while ids default to zero; statuses gets a new empty list
        /// so no earlier selection persists. auditStatus is not reset here.
        /// </summary>
        public override void Init()
        {
            checkNo = string.Empty;
            type = -1;
            status = -1;
            statuses = new List<int>();
            storeId = 0;
            warehouseId = 0;
            base.Init();
        }
    }
}
