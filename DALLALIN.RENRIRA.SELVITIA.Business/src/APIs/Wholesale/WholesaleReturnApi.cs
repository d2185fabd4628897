/*
 * Wraps wholesale-return server calls: a paged list, a full single record, submission of header
 * plus lines, and audit or deletion by id. Each method passes a fixed endpoint name and a payload
 * to the inherited Post helper.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Wholesale;

public class WholesaleReturnApi : BaseApi
{
    /// <summary>
    /// 批发单据列表
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<PageData<Dictionary<string, object?>>?> WholesaleReturnList(WholesaleReturnQueryRequest request)
    {
        // List rows are string-keyed dictionaries with no fixed model, so callers must look up and
        // cast fields themselves.
        return await Post<PageData<Dictionary<string, object?>>?>("wholesale.return.list", request);
    }

    /// <summary>
    /// 批发单据详情
    /// </summary>
    /// <param name="id">请求参数</param>
    /// <returns></returns>
    public async Task<WholesaleReturnFullVModel?> WholesaleReturnFullGet(long id)
    {
        return await Post<WholesaleReturnFullVModel>("wholesale.return.full.get", new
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
    public async Task<BaseTicketVModel?> WholesaleReturnSubmit(WholesaleReturnVModel ticket, List<WholesaleReturnDetailVModel>? details)
    {
        // The anonymous object's member names ticket and details come from the parameters, and a
        // null details list is forwarded unchanged.
        return await Post<BaseTicketVModel?>("wholesale.return.submit", new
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
    public async Task WholesaleReturnAudit(long id)
    {
        // Audit and delete send only the id and use the non-generic Post, so they return no data.
        await Post("wholesale.return.audit", new
        {
            id
        });
    }

    /// <summary>
    /// 删除草稿状态单据
    /// </summary>
    /// <param name="id">批发单据ID</param>
    /// <returns></returns>
    public async Task WholesaleReturnDelete(long id)
    {
        await Post("wholesale.return.delete", new
        {
            id
        });
    }
}
