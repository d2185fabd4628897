/*
 * Wraps wholesale-customer server calls: a paged customer list, one customer's detail, salesman
 * and deliverer lookups by keyword, and customer submission. Each method hands an endpoint name
 * and a payload to the inherited Post helper and returns its result.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Wholesale;

public class CustomerApi : BaseApi
{
    /// <summary>
    /// 批发客户列表
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<PageData<CustomerExtendVModel>?> WholesaleCustomerList(CustomerQueryRequest request)
    {
        return await Post<PageData<CustomerExtendVModel>>("wholesale.customer.list", request);
    }

    /// <summary>
    /// 批发客户详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<CustomerFullVModel?> WholesaleCustomerDetail(long id)
    {
        // The id is wrapped in an anonymous object whose single member is named id after the
        // parameter, so renaming the parameter renames the payload member.
        return await Post<CustomerFullVModel>("wholesale.customer.detail", new
        {
            id
        });
    }

    /// <summary>
    /// 销售人员列表（批发）
    /// </summary>
    /// <param name="keyword">关键字（编号、名称、助记码、手机号）</param>
    /// <returns></returns>
    public async Task<List<WorkerVModel>?> SalesmanForWholesale(string? keyword)
    {
        // A null keyword is not filtered out here; it is sent as the keyword member unchanged, and
        // the deliverer lookup below does the same.
        return await Post<List<WorkerVModel>>("salesman.for.wholesale", new
        {
            keyword
        });
    }

    /// <summary>
    /// 送货人员列表（批发）
    /// </summary>
    /// <param name="keyword">关键字（编号、名称、助记码、手机号）</param>
    /// <returns></returns>
    public async Task<List<WorkerVModel>?> DeliverForWholesale(string? keyword)
    {
        return await Post<List<WorkerVModel>>("deliver.for.wholesale", new
        {
            keyword
        });
    }

    /// <summary>
    /// 批发客户提交
    /// </summary>
    /// <param name="request">请求数据</param>
    /// <returns>客户ID</returns>
    public async Task<long> WholesaleCustomerSubmit(CustomerFullVModel request)
    {
        // Post<long> yields a value type, so the result cannot be null; per the doc comment it is
        // the customer id.
        return await Post<long>("wholesale.customer.submit", request);
    }
}
