/*
 * Passes wholesale customer listing, detail, saving and staff lookups through to CustomerApi, and
 * chooses the stores a wholesale customer can be tied to. The store choice depends on the
 * logged-in user: a user whose store has type 2 sees only that store, while other users search the
 * full store list through BaseDataApi.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs;
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale
{
    public class CustomerService : BaseService
    {
        private readonly CustomerApi _api;
        private readonly BaseDataApi _baseDataApi;
        public CustomerService(CustomerApi api, BaseDataApi baseDataApi)
        {
            _api = api;
            _baseDataApi = baseDataApi;
        }

        public async Task<PageData<CustomerExtendVModel>> WholesaleCustomerList(CustomerQueryRequest request)
        {
            return await _api.WholesaleCustomerList(request);
        }

        public async Task<CustomerFullVModel> WholesaleCustomerDetail(long id)
        {
            return await _api.WholesaleCustomerDetail(id);
        }

        public async Task<List<WorkerVModel>> SalesmanForWholesale(string keyword)
        {
            return await _api.SalesmanForWholesale(keyword);
        }

        public async Task<List<WorkerVModel>> DeliverForWholesale(string keyword)
        {
            return await _api.DeliverForWholesale(keyword);
        }

        public async Task<long> WholesaleCustomerSubmit(CustomerFullVModel request)
        {
            return await _api.WholesaleCustomerSubmit(request);
        }

        /// <summary>
        /// 查询网点
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public async Task<List<StoreVModel>> QueryStores(string keyword)
        {
            // The store comes from the login session, not from the server, so this branch makes no
            // remote call.
            var store = BusinessConsts.LoginUser.BelongStore;

            //自营店时，只能选择当前登录人所属店铺
            if (BusinessConsts.LoginUser.BelongStore.type == 2)
            {
                // An empty or null keyword returns the user's own store alone.
                if (keyword.IsNullOrEmpty())
                    return [store];
                else
                {
                    // Otherwise the store is kept only when its code or name contains the keyword;
                    // string.Contains is ordinal and case-sensitive, so "ab" does not match "AB".
                    if (store.code.Contains(keyword) || store.name.Contains(keyword))
                        return [store];
                    else
                        return [];
                }
            }

            // Every other store type searches all stores on the server by keyword.
            return await _baseDataApi.StoreList(new BaseDataRequest { keyword = keyword });
        }
    }
}
