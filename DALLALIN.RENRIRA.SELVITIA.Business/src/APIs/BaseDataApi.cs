using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs;

/// <summary>
/// Thin wrapper over the backend's master-data endpoints; every method posts its request to one
/// named action and returns whatever the base class deserializes, so a null result is passed
/// straight to the caller.
/// </summary>
public class BaseDataApi : BaseApi
{
    /// <summary>
    /// 获取关联仓库列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<StoreVModel>?> StoreList(BaseDataRequest request)
    {
        // Returns only the stores linked to the current account; use AllStoreList when disabled
        // stores must also appear.
        return await Post<List<StoreVModel>>("store.list", request);
    }
    /// <summary>
    /// 获取仓库列表，返回禁用和启用的数据
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<StoreVModel>?> AllStoreList(BaseDataRequest request)
    {
        // Includes disabled entries, so callers that build pick lists from this must filter by
        // status themselves.
        return await Post<List<StoreVModel>>("all.store.list", request);
    }

    /// <summary>
    /// 获取关联仓库列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<WarehouseVModel>?> WarehouseList(BaseDataRequest request)
    {
        // Linked warehouses only, matching the StoreList and AllStoreList pairing.
        return await Post<List<WarehouseVModel>>("warehouse.list", request);
    }
    /// <summary>
    /// 获取仓库列表，返回禁用和启用的数据
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<WarehouseVModel>?> AllWarehouseList(BaseDataRequest request)
    {
        // Disabled warehouses are included here as well.
        return await Post<List<WarehouseVModel>>("all.warehouse.list", request);
    }

    /// <summary>
    /// 获取商品类别列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<ProductCategoryVModel>?> CategoryList(BaseDataRequest request)
    {
        // The plain list and the "all." variant differ only in the action name, so both must keep
        // sending the same request shape.
        return await Post<List<ProductCategoryVModel>>("category.list", request);
    }
    /// <summary>
    /// 获取商品类别列表，返回禁用和启用的数据
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<ProductCategoryVModel>?> AllCategoryList(BaseDataRequest request)
    {
        // Includes disabled categories.
        return await Post<List<ProductCategoryVModel>>("all.category.list", request);
    }

    /// <summary>
    /// 获取商品品牌列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<ProductBrandVModel>?> BrandList(BaseDataRequest request)
    {
        // Brands follow the same linked-or-all split as the other master data lists.
        return await Post<List<ProductBrandVModel>>("brand.list", request);
    }
    /// <summary>
    /// 获取商品品牌列表，返回禁用和启用的数据
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<ProductBrandVModel>?> AllBrandList(BaseDataRequest request)
    {
        // Includes disabled brands.
        return await Post<List<ProductBrandVModel>>("all.brand.list", request);
    }

    /// <summary>
    /// 获取付款方式列表
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<List<PayModeVModel>?> PayModeList(BaseDataRequest request)
    {
        return await Post<List<PayModeVModel>>("pay.mode.list", request);
    }
    /// <summary>
    /// 基础资料列表
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<List<BaseParameterVModel>?> BaseParameterList(BaseDataForBaseParameterRequest request)
    {
        // Takes its own request type instead of BaseDataRequest, so the filter fields here differ
        // from the other lists.
        return await Post<List<BaseParameterVModel>>("base.parameter.list", request);
    }
    /// <summary>
    /// 获取供应商列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<SupplierVModel>?> SupplierList(BaseDataRequest request)
    {
        // Suppliers follow the same linked-or-all split as stores and warehouses.
        return await Post<List<SupplierVModel>>("supplier.list", request);
    }
    /// <summary>
    /// 获取供应商列表，返回禁用和启用的数据
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<SupplierVModel>?> AllSupplierList(BaseDataRequest request)
    {
        // Includes disabled suppliers.
        return await Post<List<SupplierVModel>>("all.supplier.list", request);
    }

    /// <summary>
    /// 获取员工列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<WorkerVModel>?> WorkerList(BaseDataForWorkerRequest request)
    {
        // Workers use a dedicated request type, and the "all." variant below must take the same
        // one.
        return await Post<List<WorkerVModel>>("worker.list", request);
    }
    /// <summary>
    /// 获取员工列表，返回禁用和启用的数据
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<WorkerVModel>?> AllWorkerList(BaseDataForWorkerRequest request)
    {
        // Includes disabled workers.
        return await Post<List<WorkerVModel>>("all.worker.list", request);
    }

    /// <summary>
    /// 客户区域基础资料列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<CustomerAreaVModel>?> CustomerAreaList(BaseDataRequest request)
    {
        return await Post<List<CustomerAreaVModel>>("customer.area.list", request);
    }
    /// <summary>
    /// 客户等级基础资料列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<CustomerLevelVModel>?> CustomerLevelList(BaseDataRequest request)
    {
        return await Post<List<CustomerLevelVModel>>("customer.level.list", request);
    }
    /// <summary>
    /// 获取客户线路列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<List<CustomerRouteVModel>?> CustomerRouteList(BaseDataForCustomerRouteRequest request)
    {
        // Routes take their own request type rather than BaseDataRequest.
        return await Post<List<CustomerRouteVModel>>("customer.route.list", request);
    }

    /// <summary>
    /// 获取会员类型列表
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<List<MemberTypeVModel>?> MemberTypeList(BaseDataRequest request)
    {
        return await Post<List<MemberTypeVModel>>("member.type.list", request);
    }
    /// <summary>
    /// 获取会员卡类型列表
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<List<MemberCardTypeVModel>?> MemberCardTypeList(BaseDataRequest request)
    {
        return await Post<List<MemberCardTypeVModel>>("member.card.type.list", request);
    }
    /// <summary>
    /// 会员标签列表
    /// </summary>
    /// <returns></returns>
    public async Task<List<MemberTagGroupFullVModel>?> MemberTags()
    {
        // Sends a null body, because this action takes no filter parameters.
        return await Post<List<MemberTagGroupFullVModel>>("member.tags", null);
    }
    /// <summary>
    /// 会员等级列表
    /// </summary>
    /// <returns></returns>
    public async Task<List<MemberLevelVModel>?> MemberLevelList(BaseDataRequest request)
    {
        return await Post<List<MemberLevelVModel>>("member.level.list", request);
    }

}
