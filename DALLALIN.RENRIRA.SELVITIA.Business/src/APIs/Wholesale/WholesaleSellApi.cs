/*
 * Wraps wholesale-sell server calls: a paged list, a reference list of source records, a full
 * single record, submission, and audit or deletion by id. The methods keep no state, and each one
 * forwards to the inherited Post helper under its own endpoint name.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Wholesale;

public class WholesaleSellApi : BaseApi
{
    /// <summary>
    /// 批发单据列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<PageData<Dictionary<string, object?>>?> WholesaleSellList(WholesaleSellQueryRequest request)
    {
        // Rows arrive as string-keyed dictionaries, so field names and value types depend on the
        // response rather than a model.
        return await Post<PageData<Dictionary<string, object?>>?>("wholesale.sell.list", request);
    }

    /// <summary>
    /// 批发单据列表（来源单据）
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<PageData<Dictionary<string, object?>>?> WholesaleSellListReference(WholesaleSellRefQueryRequest request)
    {
        // Takes a separate request type from WholesaleSellList and calls a different endpoint, but
        // returns the same dictionary row shape.
        return await Post<PageData<Dictionary<string, object?>>?>("wholesale.sell.list.reference", request);
    }
    
    /// <summary>
    /// 批发单据详情
    /// </summary>
    /// <param name="id">请求参数</param>
    /// <returns></returns>
    public async Task<WholesaleSellFullVModel?> WholesaleSellFullGet(long id)
    {
        return await Post<WholesaleSellFullVModel>("wholesale.sell.full.get", new
        {
            id
        });
    }

    /// <summary>
    /// 批发单据提交
    /// </summary>
    /// <param name="ticket">批发单据</param>
    /// <param name="details">批发单据明细</param>
    /// <returns>批发单据基础信息</returns>
    public async Task<BaseTicketVModel?> WholesaleSellSubmit(WholesaleSellVModel ticket, List<WholesaleSellDetailVModel>? details)
    {
        // Header and details go out together in one object, and details may be null.
        return await Post<BaseTicketVModel?>("wholesale.sell.submit", new
        {
            ticket,
            details
        });
    }

    /// <summary>
    /// 批发单据审核（保存草稿的需要重新做审核）
    /// </summary>
    /// <param name="id">批发单据ID</param>
    /// <returns></returns>
    public async Task WholesaleSellAudit(long id)
    {
        // The id-only anonymous object names its member after the parameter, so renaming id
        // changes the payload. No result comes back from this call or from the delete below.
        await Post("wholesale.sell.audit", new
        {
            id
        });
    }

    /// <summary>
    /// 删除草稿状态单据
    /// </summary>
    /// <param name="id">批发单据ID</param>
    /// <returns></returns>
    public async Task WholesaleSellDelete(long id)
    {
        await Post("wholesale.sell.delete", new
        {
            id
        });
    }
}
