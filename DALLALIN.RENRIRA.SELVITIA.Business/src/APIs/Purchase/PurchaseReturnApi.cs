/*
 * Handles purchase returns through the inherited Post. It provides a paged list of dictionary
 * rows, submits a return header with its detail lines in one request, fetches the full return by
 * id, and audits or deletes it by id. Unlike the order and receipt wrappers, there is no reference
 * listing and no separate header and detail fetch. No state is shared between calls.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Purchase;

public class PurchaseReturnApi : BaseApi
{
    public async Task<PageData<Dictionary<string, object>>> PurchaseReturnList(PurchaseTicketQueryRequest request)
    {
        var response = await Post<PageData<Dictionary<string, object>>>("purchase.return.list", request);
        return response;
    }

    public async Task<BaseTicketVModel> PurchaseReturnSubmit(PurchaseReturnVModel ticket, List<PurchaseReturnDetailVModel> details)
    {
        var request = new { ticket, details };
        return await Post<BaseTicketVModel>("purchase.return.submit", request);
    }

    public async Task<PurchaseReturnFullVModel> PurchaseReturnFullGet(long id)
    {
        var request = new { id };
        return await Post<PurchaseReturnFullVModel>("purchase.return.full.get", request);
    }

    public async Task PurchaseReturnAudit(long id)
    {
        var request = new { id };
        await Post("purchase.return.audit", request);
    }

    public async Task PurchaseReturnDelete(long id)
    {
        var request = new { id };
        await Post("purchase.return.delete", request);
    }



}
