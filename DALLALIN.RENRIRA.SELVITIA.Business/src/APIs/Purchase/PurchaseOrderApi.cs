/*
 * Covers the purchase order lifecycle through the inherited Post. It lists orders, submits a
 * header with its detail lines, reads an order back whole or in parts, and audits, deletes or
 * stops it by id. The two list calls share PurchaseTicketQueryRequest, differ only in operation
 * name, and both return typed PurchaseOrderExtendVModel pages. Id-based calls wrap the id in an
 * anonymous object whose member is named id. No state is held, so each method stands alone.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Purchase;

public class PurchaseOrderApi : BaseApi
{
    public async Task<PageData<PurchaseOrderExtendVModel>> PurchaseOrderList(PurchaseTicketQueryRequest request)
    {
        var response = await Post<PageData<PurchaseOrderExtendVModel>>("purchase.order.list", request);
        return response;
    }

    public async Task<PageData<PurchaseOrderExtendVModel>> PurchaseOrderListReference(PurchaseTicketQueryRequest request)
    {
        var response = await Post<PageData<PurchaseOrderExtendVModel>>("purchase.order.list.reference", request);
        return response;
    }

    public async Task<BaseTicketVModel> PurchaseOrderSubmit(PurchaseOrderVModel ticket, List<PurchaseOrderDetailVModel> details)
    {
        // Header and detail lines go out as one object with members ticket and details, so both
        // are submitted in a single call.
        var request = new { ticket, details };
        return await Post<BaseTicketVModel>("purchase.order.submit", request);
    }

    public async Task<PurchaseOrderFullVModel> PurchaseOrderFullGet(long id)
    {
        var request = new { id };
        // PurchaseOrderGetExtend returns a single PurchaseOrderExtendVModel and
        // PurchaseOrderGetDetailExtend a list of detail models for the same id, each through its
        // own call.
        return await Post<PurchaseOrderFullVModel>("purchase.order.full.get", request);
    }

    public async Task<PurchaseOrderExtendVModel> PurchaseOrderGetExtend(long id)
    {
        var request = new { id };
        var response = await Post<PurchaseOrderExtendVModel>("purchase.order.get.extend", request);
        return response;
    }

    public async Task<List<PurchaseOrderDetailExtendVModel>> PurchaseOrderGetDetailExtend(long id)
    {
        var request = new { id };
        var response = await Post<List<PurchaseOrderDetailExtendVModel>>("purchase.order.get.detail.extend", request);
        return response;
    }

    public async Task PurchaseOrderAudit(long id)
    {
        var request = new { id };
        await Post("purchase.order.audit", request);
    }

    public async Task PurchaseOrderDelete(long id)
    {
        var request = new { id };
        await Post("purchase.order.delete", request);
    }

    public async Task PurchaseOrderStop(long id)
    {
        var request = new { id };
        await Post("purchase.order.stop", request);
    }

    /// <summary>
    /// 获取
    /// </summary>
    public async Task<PurchaseSettingVModel> PurchaseSetting()
    {
        return await Post<PurchaseSettingVModel>("purchase.setting");
    }

    /// <summary>
    /// 获取采购商品信息
    /// </summary>
    public async Task<PageData<Dictionary<string, object>>> PurchaseGoodsList(PurchaseGoodsListRequest request)
    {
        return await Post<PageData<Dictionary<string, object>>>("purchase.goods.list", request);
    }

    /// <summary>
    /// When the argument is omitted, the request carries exceptTicketId = 0; any other value is
    /// sent as given, and the result is a plain list of long values.
    /// </summary>
    public async Task<List<long>> GetOrderTipSpecIds(long exceptTicketId = 0)
    {
        var request = new { exceptTicketId };
        return await Post<List<long>>("get.order.tip.spec.ids", request);
    }
}
