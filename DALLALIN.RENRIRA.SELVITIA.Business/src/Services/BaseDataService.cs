/*
 * Serves base data lists such as stores, warehouses, categories, brands, payment modes,
 * parameters, suppliers, workers and customer and member attributes. Each request goes unchanged
 * to BaseDataApi, and the API's list is returned as is. Most pairs, such as StoreList and
 * AllStoreList, call two different API endpoints with the same request type, while WorkerList
 * picks its endpoint from a flag on the request. The cached helpers at the end fetch one record
 * with limit 1 and keep it in the shared DataCache from BaseService, so repeat callers skip the
 * network while the entry lives.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services;


public class BaseDataService(BaseDataApi api) : BaseService
{
    private readonly BaseDataApi _api = api;


    //门店数据列表
    public async Task<List<StoreVModel>> StoreList(BaseDataRequest request)
    {
        // Pure pass-through: no validation, paging or caching happens here, so any filtering comes
        // only from the request fields.
        return await _api.StoreList(request);
    }
    //所有门店数据列表
    public async Task<List<StoreVModel>> AllStoreList(BaseDataRequest request)
    {
        return await _api.AllStoreList(request);
    }

    //仓库数据列表
    public async Task<List<WarehouseVModel>> WarehouseList(BaseDataRequest request)
    {
        return await _api.WarehouseList(request);
    }

    //所有仓库数据列表
    public async Task<List<WarehouseVModel>> AllWarehouseList(BaseDataRequest request)
    {
        return await _api.AllWarehouseList(request);
    }

    //商品类别数据列表
    public async Task<List<ProductCategoryVModel>> CategoryList(BaseDataRequest request)
    {
        return await _api.CategoryList(request);
    }
    //所有商品类别数据列表
    public async Task<List<ProductCategoryVModel>> AllCategoryList(BaseDataRequest request)
    {
        return await _api.AllCategoryList(request);
    }

    //商品品牌数据列表
    public async Task<List<ProductBrandVModel>> BrandList(BaseDataRequest request)
    {
        return await _api.BrandList(request);
    }
    //所有商品品牌数据列表
    public async Task<List<ProductBrandVModel>> AllBrandList(BaseDataRequest request)
    {
        return await _api.AllBrandList(request);
    }

    //支付方式数据列表
    public async Task<List<PayModeVModel>> PayModeList(BaseDataRequest request)
    {
        return await _api.PayModeList(request);
    }

    //基础参数数据列表
    public async Task<List<BaseParameterVModel>> BaseParameterList(BaseDataForBaseParameterRequest request)
    {
        return await _api.BaseParameterList(request);
    }

    //供应商数据列表
    public async Task<List<SupplierVModel>> SupplierList(BaseDataRequest request)
    {
        return await _api.SupplierList(request);
    }
    //所有供应商数据列表
    public async Task<List<SupplierVModel>> AllSupplierList(BaseDataRequest request)
    {
        return await _api.AllSupplierList(request);
    }

    //员工数据列表
    public async Task<List<WorkerVModel>> WorkerList(BaseDataForWorkerRequest request)
    {
        // isAll true routes to AllWorkerList and false to WorkerList; both endpoints receive the
        // same request object.
        return request.isAll
            ? await _api.AllWorkerList(request)
            : await _api.WorkerList(request);
    }

    //客户片区数据列表
    public async Task<List<CustomerAreaVModel>> CustomerAreaList(BaseDataRequest request)
    {
        return await _api.CustomerAreaList(request);
    }

    //客户层级数据列表
    public async Task<List<CustomerLevelVModel>> CustomerLevelList(BaseDataRequest request)
    {
        return await _api.CustomerLevelList(request);
    }

    //客户线路数据列表
    public async Task<List<CustomerRouteVModel>> CustomerRouteList(BaseDataForCustomerRouteRequest request)
    {
        return await _api.CustomerRouteList(request);
    }

    //会员类型
    public async Task<List<MemberTypeVModel>> MemberTypeList(BaseDataRequest request)
    {
        return await _api.MemberTypeList(request);
    }

    //会员卡类型
    public async Task<List<MemberCardTypeVModel>> MemberCardTypeList(BaseDataRequest request)
    {
        return await _api.MemberCardTypeList(request);
    }

    //会员标签
    public async Task<List<MemberTagGroupFullVModel>> MemberTags()
    {
        // Takes no request object, unlike the other list calls.
        return await _api.MemberTags();
    }

    public async Task<List<MemberLevelVModel>> MemberLevelList(BaseDataRequest request)
    {
        return await _api.MemberLevelList(request);
    }


    #region 先从缓存中加载

    /// <summary>
    /// Resolves through DataCache.GetFirstData, which keys the entry by type name (here
    /// FirstData_MemberTypeVModel) and keeps it for 600 seconds of sliding expiry; the lambda runs
    /// only on a cache miss.
    /// </summary>
    public Task<MemberTypeVModel?> GetFirstMemberTypeCache()
    {
        return DataCache.GetFirstData(async () =>
        {
            // limit = 1 asks for a single row because only the first is used; the other request
            // fields keep their defaults.
            var res = await MemberTypeList(new() { limit = 1 });
            // An empty list yields null, which GetData does not store, so the next call queries
            // the API again.
            return res.FirstOrDefault();
        });
    }

    public Task<MemberLevelVModel?> GetFirstMemberLevelCache()
    {
        return DataCache.GetFirstData(async () =>
        {
            // Same pattern as the member type cache, stored under FirstData_MemberLevelVModel.
            var res = await MemberLevelList(new() { limit = 1 });
            return res.FirstOrDefault();
        });
    }

    public Task<CustomerLevelVModel?> GetFirstCustomerLevelCache()
    {
        return DataCache.GetFirstData(async () =>
        {
            var res = await CustomerLevelList(new() { limit = 1 });
            return res.FirstOrDefault();
        });
    }

    public Task<MemberCardTypeVModel?> GetFirstMemberCardTypeCache()
    {
        return DataCache.GetFirstData(async () =>
        {
            var res = await MemberCardTypeList(new() { limit = 1 });
            return res.FirstOrDefault();
        });
    }
    #endregion
}
