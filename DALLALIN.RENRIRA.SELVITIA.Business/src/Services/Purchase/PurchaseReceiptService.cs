/*
 * Wraps PurchaseReceiptApi for purchase receipt tickets: listing, loading header and detail views,
 * auditing, deleting and submitting. Most methods await one API call and return its result
 * unchanged. Submit is the exception. It validates the header and rows, and BuildDetails turns
 * each loosely typed row dictionary into a detail model. It then stamps the header with a source
 * tag, the logged-in worker's number and the summed line amounts, and sends header and details
 * together.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;

public class PurchaseReceiptService(PurchaseReceiptApi api) : BaseService
{
    /// <summary>
    /// 采购入库单列表(普通版)
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<PageData<Dictionary<string, object>>> PurchaseReceiptList(PurchaseTicketQueryRequest request)
    {
        // Rows come back as dictionaries rather than typed models, so callers read fields by key.
        return await api.PurchaseReceiptList(request);
    }

    /// <summary>
    /// 采购入库单生成入库(普通)
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<PageData<Dictionary<string, object>>> PurchaseReceiptListReference(PurchaseTicketQueryRequest request)
    {
        return await api.PurchaseReceiptListReference(request);
    }

    /// <summary>
    /// 提交采购入库单
    /// </summary>
    /// <param name="ticket"></param>
    /// <param name="items"></param>
    /// <exception cref="MessageException"></exception>
    public async Task<BaseTicketVModel> PurchaseReceiptSubmit(PurchaseReceiptVModel ticket, List<Dictionary<string, object>> items)
    {
        // The checks run in this order so that a null ticket is caught before supplierId and
        // warehouseId are read; a zero id counts as not chosen.
        ThrowMsgExIF(ticket == null, "采购入库单不能为空");
        ThrowMsgExIF(items.IsNullOrEmpty(), "采购入库单明细不能为空");
        ThrowMsgExIF(ticket.supplierId == 0, "供应商不能为空");
        ThrowMsgExIF(ticket.warehouseId == 0, "订货仓库不能为空");

        // Details are built before totalAmount is set because the total is the sum of their
        // amounts.
        var details = BuildDetails(ticket, items);

        ticket.sourceSign = "selvitia_android";
        // Reads shared login state, so BusinessConsts.LoginUser and its Worker must already be set
        // before submitting.
        ticket.purchaseUser = BusinessConsts.LoginUser.Worker.no;
        ticket.totalAmount = details.Sum(x => x.amount);

        return await api.PurchaseReceiptSubmit(ticket, details);
    }

    /// <summary>
    /// Maps each row to one detail, keeping input order. Store, ticket, supplier, manager type and
    /// warehouse fields are copied from the header. Product, spec, unit, quantity, price and date
    /// fields are read from the row by key and converted. A key missing from a row yields null,
    /// which is passed to the conversion helper.
    /// </summary>
    private List<PurchaseReceiptDetailVModel> BuildDetails(PurchaseReceiptVModel ticket, List<Dictionary<string, object>> rows)
    {
        var details = new List<PurchaseReceiptDetailVModel>();

        foreach (var row in rows)
        {
            // The gift unit reuses the row's unitId and unitName keys, and batchNo is set to an
            // empty string for every row.
            var detail = new PurchaseReceiptDetailVModel
            {
                storeId = ticket.storeId,
                storeNo = ticket.storeNo,

                ticketId = ticket.id,
                ticketNo = ticket.no,

                productId = row.GetValueOrDefault("productId").ToLong(),
                productNo = row.GetValueOrDefault("barCode").ToStr(),
                productName = row.GetValueOrDefault("name").ToStr(),
                specId = row.GetValueOrDefault("specId").ToLong(),
                specName = row.GetValueOrDefault("specName").ToStr(),
                batchEnabled = row.GetValueOrDefault("batchStockFlag").ToInt(),
                unitId = row.GetValueOrDefault("unitId").ToLong(),
                unitName = row.GetValueOrDefault("unitName").ToStr(),
                qty = row.GetValueOrDefault("qty").ToDecimal(),
                price = row.GetValueOrDefault("price").ToDecimal(),

                receiveQuantity = row.GetValueOrDefault("receiveQuantity").ToDecimal(),
                giftReceiveQuantity = row.GetValueOrDefault("giftReceiveQuantity").ToDecimal(),
                giftUnitId = row.GetValueOrDefault("unitId").ToLong(),
                giftUnitName = row.GetValueOrDefault("unitName").ToStr(),

                description = row.GetValueOrDefault("description").ToStr(),
                supplierId = ticket.supplierId,
                supplierNo = ticket.supplierNo,
                managerType = ticket.managerType,
                warehouseId = ticket.warehouseId,
                warehouseNo = ticket.warehouseNo,

                batchNo = string.Empty,
                productionDate = row.GetValueOrDefault("productionDate").ToDateTime(),
                validDays = row.GetValueOrDefault("validDays").ToDecimal(),
                expiryTime = row.GetValueOrDefault("expiryTime").ToDateTime(),
            };

            // The amount is computed from receiveQuantity and price, not qty, so a row with qty 10
            // and receiveQuantity 3 is costed on 3 units.
            detail.amount = MathUtil.Multiply2Fix(detail.receiveQuantity, detail.price);
            details.Add(detail);
        }

        return details;
    }

    /// <summary>
    /// 采购入库单头表
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<PurchaseReceiptFullVModel> PurchaseReceiptFullGet(long id)
    {
        // Awaits the API directly; the id is not checked here.
        return await api.PurchaseReceiptFullGet(id);
    }

    /// <summary>
    /// 采购入库单表头 带extend和supplier
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<PurchaseReceiptExtendVModel> PurchaseReceiptGetExtend(long id)
    {
        return await api.PurchaseReceiptGetExtend(id);
    }

    /// <summary>
    /// 采购入库单明细 带extend
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<List<PurchaseReceiptDetailExtendVModel>> PurchaseReceiptGetDetailExtend(long id)
    {
        return await api.PurchaseReceiptGetDetailExtend(id);
    }

    /// <summary>
    /// 采购入库单审核
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task PurchaseReceiptAudit(long id)
    {
        // Awaiting lets a failed API call surface as an exception to the caller; nothing is
        // returned.
        await api.PurchaseReceiptAudit(id);
    }

    /// <summary>
    /// 采购入库单删除
    /// </summary>
    /// <param name="id"></param>
    public async Task PurchaseReceiptDelete(long id)
    {
        await api.PurchaseReceiptDelete(id);
    }
}
