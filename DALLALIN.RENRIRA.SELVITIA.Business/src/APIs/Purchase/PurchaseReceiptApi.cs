/*
 * Follows the purchase order wrapper's pattern for receipts. It provides paged and reference
 * listings, submits a receipt header with its detail lines, reads a receipt back whole or as
 * header and lines separately, and audits or deletes by id. Unlike the order lists, both receipt
 * lists return rows as string-keyed dictionaries rather than typed models. Each call goes through
 * the inherited Post and keeps no state.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Purchase;

public class PurchaseReceiptApi : BaseApi
{
    public async Task<PageData<Dictionary<string, object>>> PurchaseReceiptList(PurchaseTicketQueryRequest request)
    {
        var response = await Post<PageData<Dictionary<string, object>>>("purchase.receipt.list", request);
        return response;
    }

    /// <summary>
    /// Takes the same request type as PurchaseReceiptList and differs only in operation name; both
    /// return PageData of dictionaries.
    /// </summary>
    public async Task<PageData<Dictionary<string, object>>> PurchaseReceiptListReference(PurchaseTicketQueryRequest request)
    {
        var response = await Post<PageData<Dictionary<string, object>>>("purchase.receipt.list.reference", request);
        return response;
    }

    public async Task<BaseTicketVModel> PurchaseReceiptSubmit(PurchaseReceiptVModel ticket, List<PurchaseReceiptDetailVModel> details)
    {
        // Ticket and details are sent together under those two member names in one request.
        var request = new { ticket, details };
        return await Post<BaseTicketVModel>("purchase.receipt.submit", request);
    }

    public async Task<PurchaseReceiptFullVModel> PurchaseReceiptFullGet(long id)
    {
        var request = new { id };
        return await Post<PurchaseReceiptFullVModel>("purchase.receipt.full.get", request);
    }

    public async Task<PurchaseReceiptExtendVModel> PurchaseReceiptGetExtend(long id)
    {
        var request = new { id };
        var response = await Post<PurchaseReceiptExtendVModel>("purchase.receipt.get.extend", request);
        return response;
    }

    public async Task<List<PurchaseReceiptDetailExtendVModel>> PurchaseReceiptGetDetailExtend(long id)
    {
        var request = new { id };
        var response = await Post<List<PurchaseReceiptDetailExtendVModel>>("purchase.receipt.get.detail.extend", request);
        return response;
    }

    public async Task PurchaseReceiptAudit(long id)
    {
        var request = new { id };
        await Post("purchase.receipt.audit", request);
    }

    public async Task PurchaseReceiptDelete(long id)
    {
        var request = new { id };
        await Post("purchase.receipt.delete", request);
    }



}
