/*
 * Forwards count-variance work to InventoryVarianceApi: paged variance rows, totals, per-item
 * selection, whole-check selection and audit. The single-item selection overload wraps its id and
 * reason in a one-element list and hands that list to the list overload. The list overload
 * serializes the list with Newtonsoft.Json into the request's productData string. The whole-check
 * variant sends only checkId and selectFlag, so the per-item guard and JSON step do not apply to
 * it. The remaining methods pass their argument straight through.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory
{
    public class InventoryVarianceService : BaseService
    {
        /// <summary>
        /// The injected API; every method in the class awaits one call on it.
        /// </summary>
        readonly InventoryVarianceApi _api;

        public InventoryVarianceService(InventoryVarianceApi api)
        {
            _api = api;
        }

        /// <summary>
        /// 盘点差异详情
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<PageData<Dictionary<string, object>>> InventoryVarianceDetail(InventoryVarianceDetailRequest data)
        {
            return await _api.InventoryVarianceDetail(data);
        }

        /// <summary>
        /// 盘点差异统计
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public async Task<InventoryVarianceTotalVModel> InventoryVarianceTotal(long checkId)
        {
            return await _api.InventoryVarianceTotal(checkId);
        }

        /// <summary>
        /// 盘点差异是否确认
        /// </summary>
        /// <param name="varianceId"></param>
        /// <param name="reason"></param>
        /// <param name="selectFlag"></param>
        /// <returns></returns>
        public async Task InventoryVarianceSelectOrNot(long varianceId, string reason, int selectFlag)
        {
            // Delegating here means single and batch selection share the same empty-list guard and
            // JSON encoding. varianceId is not range-checked on this path.
            await InventoryVarianceSelectOrNot([new IdAndReasonVModel
            {
                id = varianceId,
                reason = reason
            }], selectFlag);
        }

        /// <summary>
        /// 盘点差异是否确认
        /// </summary>
        /// <param name="list"></param>
        /// <param name="selectFlag"></param>
        /// <returns></returns>
        public async Task InventoryVarianceSelectOrNot(List<IdAndReasonVModel> list, int selectFlag)
        {
            // list must contain at least one entry.
            ThrowMsgExIF(list.IsNullOrEmpty(), "请选择差异的商品");
            // productData carries the whole list as one JSON string, one element per
            // IdAndReasonVModel in list order. selectFlag is passed through unchanged.
            InventoryVarianceSelectRequest request = new()
            {
                selectFlag = selectFlag,
                productData = JsonConvert.SerializeObject(list)
            };
            await _api.InventoryVarianceSelectOrNot(request);
        }

        /// <summary>
        /// 全部盘点差异是否确认
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="selectFlag"></param>
        /// <returns></returns>
        public async Task InventoryVarianceSelectAllOrNot(long checkId, int selectFlag)
        {
            // There is no guard here: checkId and selectFlag reach the API as given, covering
            // every variance of the check in one call.
            await _api.InventoryVarianceSelectAllOrNot(checkId, selectFlag);
        }

        /// <summary>
        /// 盘点差异审核
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public async Task<BaseTicketVModel> InventoryVarianceAudit(long checkId)
        {
            // Returns the API's ticket result as is; checkId is not range-checked.
            return await _api.InventoryVarianceAudit(checkId);
        }
    }
}
