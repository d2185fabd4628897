/*
 * Groups the online-payment server calls: fetching pay parameters, recording a new online
 * transaction, updating its status and paging through unfinished records. Each method forwards its
 * request to the inherited Post helper under a fixed endpoint name and returns whatever Post
 * yields, which may be null.
 */
using System.Threading.Tasks;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs;

public class OnlinePayApi : BaseApi
{
    /// <summary>
    /// 获取会员APP的相关参数
    /// </summary>
    /// <returns>参数</returns>
    public async Task<PayParameterVModel?> GetPayParameterForMember()
    {
        // No payload is passed, so only the endpoint name distinguishes this call from
        // GetPayParameter.
        return await Post<PayParameterVModel>("get.pay.parameter.for.member");
    }

    /// <summary>
    /// 获取在线支付需要的参数
    /// </summary>
    /// <returns>参数</returns>
    public async Task<PayParameterVModel?> GetPayParameter()
    {
        return await Post<PayParameterVModel>("get.pay.parameter");
    }
    
    /// <summary>
    /// 新增一条在线交易记录
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<OnlinePayVModel?> AddOnlinePayRecord(OnlinePayRequest request)
    {
        return await Post<OnlinePayVModel>("add.online.pay.record", request);
    }
    
    /// <summary>
    /// 更新支付状态
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns>更新结果</returns>
    public async Task<UpdateOnlinePayStatusResponse<T>?> UpdateOnlinePayStatus<T>(OnlinePayResultVModel request) where T : class
    {
        // T only shapes the response type asked of Post. The request object is the same for every
        // T, and the class constraint keeps T a reference type.
        return await Post<UpdateOnlinePayStatusResponse<T>>("update.online.pay.status", request);
    }

    /// <summary>
    /// 查询未完成在线支付记录
    /// </summary>
    /// <param name="request">请求参数</param>
    /// <returns></returns>
    public async Task<PageData<OnlinePaySimpleVModel>?> QueryUnfinishedOnlinePay(OnlinePayQueryRequest request)
    {
        return await Post<PageData<OnlinePaySimpleVModel>>("query.unfinished.online.pay", request);
    }
}
