/*
 * Paged query parameters for batch product lists, filtered by warehouse, spec, batch number and a
 * zero-stock flag, with a larger page size set in Init.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory
{
    /// <summary>
    /// 查询批次货品列表的请求参数
    /// </summary>
    public class BatchProductQueryRequest : BasePageRequest
    {
        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public long specId { get; set; }

        /// <summary>
        /// 批次编号
        /// </summary>
        public string batchNo { get; set; }

        /// <summary>
        /// 是否只查询零库存(0:否，1:是)
        /// </summary>
        public int isZero { get; set; }

        /// <summary>
        /// base.Init runs first so that the assignment pageSize = 500 comes after it and is the
        /// value left in place; putting base.Init last would let it overwrite pageSize.
        /// </summary>
        public override void Init()
        {
            base.Init();
            warehouseId = 0;
            specId = 0;
            isZero = 0;
            pageSize = 500;
        }
    }
}
