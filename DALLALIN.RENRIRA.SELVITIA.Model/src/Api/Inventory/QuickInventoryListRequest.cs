namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory
{
    /// <summary>
    /// Paged quick-count list by warehouse, ticket number, count type and audit status.
    /// </summary>
    public class QuickInventoryListRequest : BasePageRequest
    {
        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// 快盘单号
        /// </summary>
        public string ticketNo { get; set; }

        /// <summary>
        /// 盘点类型：1：全盘 0：抽盘
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 审核状态（-1: 所有状态，1: 审核，0: 未审核）
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// Type resets to 0, which is spot check, not all; status -1 selects every audit state.
        /// </summary>
        public override void Init()
        {
            warehouseId = 0;
            ticketNo = string.Empty;
            type = 0;
            status = -1;
            base.Init();
        }
    }
}
