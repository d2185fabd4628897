/*
 * Wraps SupplierApi for supplier listing, lookup, a switch query and saving. Only saving adds
 * logic of its own, checking required supplier fields before the API call.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;

public class SupplierService(SupplierApi api) : BaseService
{
    /// <summary>
    /// 供应商列表
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<PageData<SupplierVModel>> QuerySupplierList(SupplierQueryRequest request)
    {
        // Paging and filtering are left to the request object and the API.
        return await api.QuerySupplierList(request);
    }

    /// <summary>
    /// 获取供应商
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<SupplierExtendVModel> SupplierGet(long id)
    {
        return await api.SupplierGet(id);
    }

    /// <summary>
    /// 获取供应商开关
    /// </summary>
    /// <returns></returns>
    public async Task<bool> SupplierGetNoGeneralSwitch()
    {
        return await api.SupplierGetNoGeneralSwitch();
    }

    /// <summary>
    /// 供应商新增或更新
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    public async Task SupplierSubmit(SupplierExtendVModel model)
    {
        // model.supplier is tested first so the later checks can read its fields. An empty name or
        // managerType is rejected, and a zero dealType or defaultPrice counts as not chosen.
        ThrowMsgExIF(model.supplier == null, "供应商信息不能为空");
        ThrowMsgExIF(model.supplier.name.IsNullOrEmpty(), "供应商名称不能为空");
        ThrowMsgExIF(model.supplier.managerType.IsNullOrEmpty(), "请选择经销方式");
        ThrowMsgExIF(model.supplier.dealType == 0, "请选择结算方式");
        ThrowMsgExIF(model.supplier.defaultPrice == 0, "请选择采购默认价格");

        // Sends the whole model, not just its supplier part.
        await api.SupplierSubmit(model);
    }
}
