/*
 * Wraps wholesale-order server calls across an order's life: reading wholesale settings and
 * sellable products, listing orders, fetching one order in full, submitting it, then auditing,
 * deleting or stopping it by id. Every method is one call to the inherited Post helper with a
 * fixed endpoint name. The audit, delete and stop calls return no data, so callers get no result
 * object back from them.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Wholesale;

public class WholesaleOrderApi : BaseApi
{
    /// <summary>
    /// 批发设置
    /// </summary>
    /// <returns>返回结果</returns>
    public async Task<WholesaleSettingVModel?> WholesaleSetting()
    {
        // Called without a payload; the settings come back as one object or null.
        return await Post<WholesaleSettingVModel>("wholesale.setting");
    }

    /// <summary>
    /// 可售商品列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<PageData<WholesaleTicketProductVModel>?> WholesaleProductList(WholesaleProductListRequest request)
    {
        return await Post<PageData<WholesaleTicketProductVModel>?>("wholesale.product.list", request);
    }

    /// <summary>
    /// 批发订单列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<PageData<Dictionary<string, object?>>?> WholesaleOrderList(WholesaleOrderQueryRequest request)
    {
        // Rows come back as string-keyed dictionaries rather than a typed model, so column names
        // are whatever the response holds, and readers must check keys and cast values themselves.
        return await Post<PageData<Dictionary<string, object?>>?>("wholesale.order.list", request);
    }

    /// <summary>
    /// 批发订单列表（来源）
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<PageData<Dictionary<string, object?>>?> WholesaleOrderListReference(WholesaleOrderRefQueryRequest request)
    {
        // Same row shape as WholesaleOrderList, but with its own request type and endpoint, for
        // listing source orders.
        return await Post<PageData<Dictionary<string, object?>>?>("wholesale.order.list.reference", request);
    }

    /// <summary>
    /// 批发订单详情
    /// </summary>
    /// <param name="id">订单ID</param>
    /// <returns></returns>
    public async Task<WholesaleOrderFullVModel?> WholesaleOrderFullGet(long id)
    {
        return await Post<WholesaleOrderFullVModel>("wholesale.order.full.get", new
        {
            id
        });
    }

    /// <summary>
    /// 批发订单单据提交
    /// </summary>
    /// <param name="ticket">订单</param>
    /// <param name="details">订单明细</param>
    /// <returns>批发订单单据基础信息</returns>
    public async Task<BaseTicketVModel?> WholesaleOrderSubmit(WholesaleOrderVModel ticket, List<WholesaleOrderDetailVModel>? details)
    {
        // Header and lines are sent together in one object with members named ticket and details.
        // The details list may be null and is passed as is.
        return await Post<BaseTicketVModel?>("wholesale.order.submit", new
        {
            ticket,
            details
        });
    }

    /// <summary>
    /// 批发订单审核（保存草稿的需要重新做审核）
    /// </summary>
    /// <param name="id">订单ID</param>
    /// <returns></returns>
    public async Task WholesaleOrderAudit(long id)
    {
        // Uses the non-generic Post, so no response body reaches the caller. Delete and stop below
        // follow the same id-only pattern.
        await Post("wholesale.order.audit", new
        {
            id
        });
    }

    /// <summary>
    /// 删除草稿状态批发订单
    /// </summary>
    /// <param name="id">订单ID</param>
    /// <returns></returns>
    public async Task WholesaleOrderDelete(long id)
    {
        await Post("wholesale.order.delete", new
        {
            id
        });
    }

    /// <summary>
    /// 批发订单终止
    /// </summary>
    /// <param name="id">订单ID</param>
    /// <returns></returns>
    public async Task WholesaleOrderStop(long id)
    {
        await Post("wholesale.order.stop", new
        {
            id
        });
    }
}
