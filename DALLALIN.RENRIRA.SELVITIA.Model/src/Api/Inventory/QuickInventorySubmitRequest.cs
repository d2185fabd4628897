using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory
{
    /// <summary>
    /// 提交快盘单的请求参数
    /// </summary>
    public class QuickInventorySubmitRequest : BaseTicketVModel
    {
        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// 明细列表
        /// </summary>
        public List<QucikInventorySubmitDetailRequest> details { get; set; } =
            new List<QucikInventorySubmitDetailRequest>();
    }

    /// <summary>
    /// 快盘明细数据
    /// </summary>
    public class QucikInventorySubmitDetailRequest
    {
        /// <summary>
        /// 规格编号
        /// </summary>
        public long specId { get; set; }

        /// <summary>
        /// 盘点数量
        /// </summary>
        public decimal checkQuantity { get; set; }

        /// <summary>
        /// 批次号
        /// </summary>
        public string batchNo { get; set; }
    }
}
