/*
 * A pass-through from quick-count (快捷盘点) calls to QuickInventoryApi, covering list, product query,
 * submit, detail, audit and delete. QuickInventorySubmit is the only method that checks its input,
 * and it requires a non-empty details list. The other methods forward their argument and return
 * the API's result unchanged. The only state is the injected API.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory
{
    public class QuickInventoryService : BaseService
    {
        /// <summary>
        /// The injected API; the service keeps no other state.
        /// </summary>
        readonly QuickInventoryApi _api;

        public QuickInventoryService(QuickInventoryApi api)
        {
            _api = api;
        }

        /// <summary>
        /// 快捷盘点列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<PageData<Dictionary<string, object>>> QuickInventoryList(QuickInventoryListRequest data)
        {
            return await _api.QuickInventoryList(data);
        }

        /// <summary>
        /// 可盘点商品列表查询
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<PageData<Dictionary<string, object>>> QuickInventoryProductQuery(QuickInventoryProductRequest data)
        {
            return await _api.QuickInventoryProductQuery(data);
        }

        /// <summary>
        /// 提交快捷盘点
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<BaseTicketVModel> QuickInventorySubmit(QuickInventorySubmitRequest data)
        {
            // Only the details list is checked; every other submit field reaches the API exactly
            // as the caller filled it.
            ThrowMsgExIF(data.details.IsNullOrEmpty(), "请选择盘点商品");
            return await _api.QuickInventorySubmit(data);
        }

        /// <summary>
        /// 快捷盘点详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<QucikInventoryDetailVModel> QuickInventoryGet(long id)
        {
            // id is not range-checked here, nor in QuickInventoryAudit or QuickInventoryDelete, so
            // zero or negative values reach the API.
            return await _api.QuickInventoryGet(id);
        }

        /// <summary>
        /// 快捷盘点审核
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task QuickInventoryAudit(long id)
        {
            await _api.QuickInventoryAudit(id);
        }

        /// <summary>
        /// 快捷盘点删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task QuickInventoryDelete(long id)
        {
            await _api.QuickInventoryDelete(id);
        }
    }
}
