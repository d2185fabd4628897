/*
 * Paged query parameters for quick-inventory detail lists, narrowed by product category and
 * warehouse.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory
{
    /// <summary>
    /// 查询快盘明细列表的请求参数
    /// </summary>
    public class QuickInventoryProductRequest : BasePageRequest
    {
        /// <summary>
        /// 货品分类编号
        /// </summary>
        public long categoryId { get; set; }

        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// Zeroes both filters first, then calls base.Init for the inherited fields.
        /// </summary>
        public override void Init()
        {
            categoryId = 0;
            warehouseId = 0;
            base.Init();
        }
    }
}
