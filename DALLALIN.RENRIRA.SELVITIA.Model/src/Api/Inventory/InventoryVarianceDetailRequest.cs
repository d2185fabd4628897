using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory
{
    /// <summary>
    /// 查询盘点变化明细的请求参数
    /// </summary>
    public class InventoryVarianceDetailRequest : BasePageRequest
    {
        /// <summary>
        /// 盘点编号
        /// </summary>
        public long checkId { get; set; }
    }
}
