/*
 * Wraps InventoryApplyApi for count-request (盘点申请) work: listing, adding, reading the request
 * type, reading the request in plain or extended form, and deleting. InventoryApplyAdd runs its
 * input through ThrowMsgExIF guards before it forwards, and so do InventoryApply,
 * InventoryApplyExtend and InventoryApplyDelete. Listing and the type lookup pass their argument
 * to the API unchanged. Each method awaits one call on the injected API and returns its result as
 * it comes back. The class holds no state besides that API.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory
{
    public class InventoryApplyService : BaseService
    {
        /// <summary>
        /// The single dependency, set by the constructor; every public method awaits exactly one
        /// call on it.
        /// </summary>
        readonly InventoryApplyApi _api;

        public InventoryApplyService(InventoryApplyApi api)
        {
            _api = api;
        }

        /// <summary>
        /// 盘点申请列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<PageData<Dictionary<string, object>>> InventoryApplyLists(InventoryListRequest data)
        {
            return await _api.InventoryApplyLists(data);
        }

        /// <summary>
        /// 添加盘点申请
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<BaseTicketVModel> InventoryApplyAdd(InventoryApplyAddRequest data)
        {
            // Zero means "not chosen" for both warehouseId and type, so both must be non-zero
            // before the per-type checks below.
            ThrowMsgExIF(data.warehouseId == 0, "请选择盘点仓库");
            ThrowMsgExIF(data.type == 0, "请选择盘点范围");
            // When detailList is empty, types 3, 4 and 5 are paired with messages asking for a
            // category, a brand or a supplier. Any other non-zero type, such as 1 or 2, meets no
            // further check here. A non-empty list skips these three checks entirely.
            if (data.detailList.IsNullOrEmpty())
            {
                ThrowMsgExIF(data.type == 3, "请选择盘点类别");
                ThrowMsgExIF(data.type == 4, "请选择盘点品牌");
                ThrowMsgExIF(data.type == 5, "请选择盘点供应商");
            }
            return await _api.InventoryApplyAdd(data);
        }

        /// <summary>
        /// 盘点申请类型
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public async Task<Dictionary<string, object>> InventoryApplyType(long checkId)
        {
            // checkId goes to the API as given, including zero or negative values.
            return await _api.InventoryApplyType(checkId);
        }

        /// <summary>
        /// 盘点申请获取
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public async Task<InventoryCheckApplyVModel> InventoryApply(long checkId)
        {
            // checkId must be positive; zero or negative values trip the guard ahead of the API
            // call.
            ThrowMsgExIF(checkId <= 0, "批号id不能为空");

            return await _api.InventoryApply(checkId);
        }

        /// <summary>
        /// 盘点申请获取
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public async Task<InventoryCheckApplyExtendVModel> InventoryApplyExtend(long checkId)
        {
            // Same positive-id rule as InventoryApply; only the returned model type differs.
            ThrowMsgExIF(checkId <= 0, "批号id不能为空");

            return await _api.InventoryApplyExtend(checkId);
        }

        /// <summary>
        /// 删除盘点单
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public async Task InventoryApplyDelete(long checkId)
        {
            // The id is checked for range only; no status check is made here before deletion.
            ThrowMsgExIF(checkId <= 0, "批号id不能为空");

            await _api.InventoryApplyDelete(checkId);
        }
    }
}
