/*
 * Wraps PurchaseReturnApi for purchase return tickets and mirrors the receipt flow: list, load,
 * audit and delete pass straight through to the API. Submit validates the header and rows and
 * builds typed details from the row dictionaries. It then stamps the source tag, the logged-in
 * worker's number and the total of line amounts onto the header, and sends both together.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;

public class PurchaseReturnService(PurchaseReturnApi api) : BaseService
{
    /// <summary>
    /// 采购退货单列表(普通版)
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<PageData<Dictionary<string, object>>> PurchaseReturnList(PurchaseTicketQueryRequest request)
    {
        return await api.PurchaseReturnList(request);
    }

    /// <summary>
    /// 提交采购退货单
    /// </summary>
    /// <param name="ticket"></param>
    /// <param name="items"></param>
    /// <exception cref="MessageException"></exception>
    public async Task<BaseTicketVModel> PurchaseReturnSubmit(PurchaseReturnVModel ticket, List<Dictionary<string, object>> items)
    {
        // Same ordered checks as the receipt submit: null ticket first, then empty rows, then a
        // zero supplier or warehouse id.
        ThrowMsgExIF(ticket == null, "采购订单不能为空");
        ThrowMsgExIF(items.IsNullOrEmpty(), "采购订单明细不能为空");
        ThrowMsgExIF(ticket.supplierId == 0, "供应商不能为空");
        ThrowMsgExIF(ticket.warehouseId == 0, "订货仓库不能为空");

        var details = BuildDetails(ticket, items);

        // Header stamping follows BuildDetails because totalAmount depends on the built details.
        ticket.sourceSign = "selvitia_android";
        // Requires BusinessConsts.LoginUser and its Worker to be set.
        ticket.purchaseUser = BusinessConsts.LoginUser.Worker.no;
        ticket.totalAmount = details.Sum(x => x.amount);

        return await api.PurchaseReturnSubmit(ticket, details);
    }

    /// <summary>
    /// Builds one detail per row in input order. Header fields come from ticket, and the rest are
    /// read from the row by key and converted. The gift unit is taken from the same unitId and
    /// unitName keys as the main unit.
    /// </summary>
    private List<PurchaseReturnDetailVModel> BuildDetails(PurchaseReturnVModel ticket, List<Dictionary<string, object>> rows)
    {
        var details = new List<PurchaseReturnDetailVModel>();

        foreach (var row in rows)
        {
            var detail = new PurchaseReturnDetailVModel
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

                returnQuantity = row.GetValueOrDefault("returnQuantity").ToDecimal(),
                giftReturnQuantity = row.GetValueOrDefault("giftReturnQuantity").ToDecimal(),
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

            // The line amount is computed from returnQuantity and price, ignoring qty, so a row
            // with qty 8 and returnQuantity 2 is costed on 2 units.
            detail.amount = MathUtil.Multiply2Fix(detail.returnQuantity, detail.price);
            details.Add(detail);
        }

        return details;
    }

    /// <summary>
    /// 采购退货单头表
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<PurchaseReturnFullVModel> PurchaseReturnFullGet(long id)
    {
        return await api.PurchaseReturnFullGet(id);
    }

    /// <summary>
    /// 采购退货单审核
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task PurchaseReturnAudit(long id)
    {
        // Only awaits the API; any failure it raises reaches the caller.
        await api.PurchaseReturnAudit(id);
    }

    /// <summary>
    /// 采购退货单删除
    /// </summary>
    /// <param name="id"></param>
    public async Task PurchaseReturnDelete(long id)
    {
        // Deletion is delegated by id with no local check.
        await api.PurchaseReturnDelete(id);
    }
}
