using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory
{
    /// <summary>
    /// 新增盘点申请单的请求参数
    /// </summary>
    public class InventoryApplyAddRequest
    {
        /// <summary>
        /// 类型
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public long storeId { get; set; }

        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// 记录编号
        /// </summary>
        public List<long> detailList { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }
    }
}
