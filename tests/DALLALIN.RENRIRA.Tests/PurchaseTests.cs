using Android.Runtime;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Storage;
using StandIn.Server;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The purchase jobs through the app's own 002 services, as its start registers them, against the server stand-in:
/// supplier, order, receipt from an order, return from a receipt.
/// </summary>
[Collection("api")]
public class PurchaseTests
{
    private static async Task<WebApplication> StartAsync()
    {
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"));
        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await Service<CommonService>().Login(new LoginVModel { tenantId = "1001", userName = "admin", password = "123456" }, false);
        return server;
    }

    /// <summary>
    /// Depends on IPlatformApplication.Current, which is set once the application has started, so
    /// it is called only after StartAsync.
    /// </summary>
    private static T Service<T>() => IPlatformApplication.Current.Services.GetRequiredService<T>();

    /// <summary>
    /// The goods list rows of warehouse 1, with quantity and price entered as the product list page does.
    /// </summary>
    private static async Task<List<Dictionary<string, object>>> PickGoods(params (long SpecId, decimal Quantity)[] lines)
    {
        // Fetches up to 50 rows of warehouse 1; each requested spec must occur exactly once among
        // them, or Single throws.
        var rows = (await Service<PurchaseOrderService>().PurchaseGoodsList(new PurchaseGoodsListRequest { warehouseId = 1, pageSize = 50 })).list;
        return lines.Select(l =>
        {
            var row = rows.Single(o => o.GetValueOrDefault("specId").ToLong() == l.SpecId);
            // Rows are edited in place: the quantity is set and the price is taken from
            // newPurPrice.
            row["quantity"] = l.Quantity;
            row["price"] = row.GetValueOrDefault("newPurPrice");
            return row;
        }).ToList();
    }

    /// <summary>
    /// Picks the spec with quantity 0 only to read its warehouseStock column.
    /// </summary>
    private static async Task<decimal> Stock(long specId) =>
        (await PickGoods((specId, 0))).Single().GetValueOrDefault("warehouseStock").ToDecimal();

    private static async Task<BaseTicketVModel> AuditedOrder()
    {
        var orders = Service<PurchaseOrderService>();
        var ticket = new PurchaseOrderVModel { supplierId = 1, warehouseId = 1, storeId = 1 };
        // Orders 48 of spec 101 and 20 of spec 201 at their purchase prices; the order test
        // expects a total of 176.4 from these lines.
        var saved = await orders.PurchaseOrderSubmit(ticket, await PickGoods((101, 48), (201, 20)));
        await orders.PurchaseOrderAudit(saved.ticketId);
        return saved;
    }

    /// <summary>
    /// Receives part of the order's cola line (24 of 48) from its remaining lines, as the receipt page does, and audits it.
    /// </summary>
    private static async Task<BaseTicketVModel> AuditedReceipt(BaseTicketVModel order)
    {
        // The detail-extend models are copied into dictionaries, the row shape the receipt submit
        // takes.
        var lines = ObjectCopyUtil.CopyFrom<List<PurchaseOrderDetailExtendVModel>, List<Dictionary<string, object>>>(await Service<PurchaseOrderService>().PurchaseOrderGetDetailExtend(order.ticketId));
        var cola = lines.Single(o => o.GetValueOrDefault("specId").ToLong() == 101);
        // Only spec 101's line is sent, receiving 24 of 48; spec 201's 20 stay unreceived.
        cola["receiveQuantity"] = 24m;
        var receipts = Service<PurchaseReceiptService>();
        var saved = await receipts.PurchaseReceiptSubmit(new PurchaseReceiptVModel { purchaseOrderId = order.ticketId, supplierId = 1, warehouseId = 1, storeId = 1 }, [cola]);
        // Auditing the receipt is the step the receipt test shows to raise stock.
        await receipts.PurchaseReceiptAudit(saved.ticketId);
        return saved;
    }

    [Fact]
    public async Task SupplierIsAddedWithPickedImageAndFoundByFilter()
    {
        await using var server = await StartAsync();
        var pickDir = Path.Combine(TestPlatform.DataDir, "pick");
        Directory.CreateDirectory(pickDir);
        // The image is written into the pick folder under DataDir before the picker is asked for
        // an image.
        await File.WriteAllBytesAsync(Path.Combine(pickDir, "license.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
        var picked = await FilePicker.Default.PickAsync(new PickOptions { FileTypes = FilePickerFileType.Images });
        using var stream = await picked.OpenReadAsync();
        // The buffer is sized to the stream's length, and ReadExactlyAsync either fills it
        // completely or throws.
        var bytes = new byte[stream.Length];
        await stream.ReadExactlyAsync(bytes);
        // The picked bytes are compressed before upload; the FilePath returned for the single file
        // becomes the supplier's businessPic and is read back below.
        var upload = await Service<CommonService>().ImageUpload([new UploadFileVModel { FileName = picked.FileName, ExtensionName = ".png", Content = await ImageUtil.CompressImage(bytes, 600f, 704f, 50), ContentType = picked.ContentType }]);

        var suppliers = Service<SupplierService>();
        await suppliers.SupplierSubmit(new SupplierExtendVModel { supplier = new SupplierVModel { name = "晨光文具", managerType = "L", dealType = 1, defaultPrice = 1, businessPic = upload.Single().FilePath } });

        var found = Assert.Single((await suppliers.QuerySupplierList(new SupplierQueryRequest { keyword = "晨光", managerType = "L" })).list);
        // The new supplier gets number S004 and keeps the uploaded image path.
        Assert.Equal("S004", found.no);
        Assert.Equal(upload.Single().FilePath, (await suppliers.SupplierGet(found.id)).supplier.businessPic);
        // The same keyword with another managerType finds nothing.
        Assert.Empty((await suppliers.QuerySupplierList(new SupplierQueryRequest { keyword = "晨光", managerType = "G" })).list);
    }

    [Fact]
    public async Task OrderIsSubmittedAuditedStoppedAndNotDeletedOnceAudited()
    {
        await using var server = await StartAsync();
        var orders = Service<PurchaseOrderService>();
        // An order with no lines is refused with a message.
        var empty = await Assert.ThrowsAsync<MessageException>(() => orders.PurchaseOrderSubmit(new PurchaseOrderVModel { supplierId = 1, warehouseId = 1 }, []));
        Assert.Equal("采购订单明细不能为空", empty.Message);

        var saved = await AuditedOrder();
        var full = await orders.PurchaseOrderFullGet(saved.ticketId);
        // After audit the order shows status 1, refStatus 1 and a total of 176.4 over its two
        // lines.
        Assert.Equal((1, 1, 176.4m), (full.ticket.status, full.ticket.refStatus, full.ticket.totalAmount));
        Assert.Equal(new[] { 48m, 20m }, full.details.Select(o => o.quantity));

        // Once audited, the order cannot be deleted, but it can be stopped. Stopping sets
        // refStatus 4 and drops the order from the reference list.
        var refused = await Assert.ThrowsAsync<MessageException>(() => orders.PurchaseOrderDelete(saved.ticketId));
        Assert.Equal("单据已审核，不能删除", refused.Message);
        await orders.PurchaseOrderStop(saved.ticketId);
        Assert.Equal(4, (await orders.PurchaseOrderGetExtend(saved.ticketId)).refStatus);
        Assert.Empty((await orders.PurchaseOrderListReference(new PurchaseTicketQueryRequest())).list);
    }

    [Fact]
    public async Task ReceiptFromOrderLeavesTheRestAndItsAuditRaisesStock()
    {
        await using var server = await StartAsync();
        var order = await AuditedOrder();
        // Stock is read before the receipt, so the difference counts only the 24 received.
        var before = await Stock(101);

        await AuditedReceipt(order);

        Assert.Equal(before + 24, await Stock(101));
        var orders = Service<PurchaseOrderService>();
        // A partial receipt leaves refStatus 2.
        Assert.Equal(2, (await orders.PurchaseOrderGetExtend(order.ticketId)).refStatus);
        var rest = await orders.PurchaseOrderGetDetailExtend(order.ticketId);
        // What remains: 48 − 24 = 24 of spec 101 and all 20 of spec 201.
        Assert.Equal(new[] { (101L, 24m), (201L, 20m) }, rest.Select(o => (o.specId, o.quantity)));
        var tooMany = ObjectCopyUtil.CopyFrom<List<PurchaseOrderDetailExtendVModel>, List<Dictionary<string, object>>>(rest)[0];
        // 25 is one more than the 24 left, so the receipt is refused with a message naming the
        // product.
        tooMany["receiveQuantity"] = 25m;
        var refused = await Assert.ThrowsAsync<MessageException>(() => Service<PurchaseReceiptService>().PurchaseReceiptSubmit(new PurchaseReceiptVModel { purchaseOrderId = order.ticketId, supplierId = 1, warehouseId = 1 }, [tooMany]));
        Assert.Equal("商品[可口可乐]收货数量超过采购订单未收数量", refused.Message);
    }

    [Fact]
    public async Task ReturnFromReceiptLowersStock()
    {
        await using var server = await StartAsync();
        var receipt = await AuditedReceipt(await AuditedOrder());
        var before = await Stock(101);
        var lines = ObjectCopyUtil.CopyFrom<List<PurchaseReceiptDetailExtendVModel>, List<Dictionary<string, object>>>(await Service<PurchaseReceiptService>().PurchaseReceiptGetDetailExtend(receipt.ticketId));
        // Every line returns its whole received quantity, which is 24 of spec 101.
        lines.ForEach(o => o["returnQuantity"] = o.GetValueOrDefault("receiveQuantity"));

        var returns = Service<PurchaseReturnService>();
        var saved = await returns.PurchaseReturnSubmit(new PurchaseReturnVModel { purchaseReceiptId = receipt.ticketId, supplierId = 1, warehouseId = 1 }, lines);
        await returns.PurchaseReturnAudit(saved.ticketId);

        // Auditing the return lowers stock by those 24.
        Assert.Equal(before - 24, await Stock(101));
        Assert.Equal(1, (await returns.PurchaseReturnFullGet(saved.ticketId)).ticket.status);
        // Fully returned, the receipt has no returnable lines left and drops off the reference
        // list.
        Assert.Empty(await Service<PurchaseReceiptService>().PurchaseReceiptGetDetailExtend(receipt.ticketId));
        Assert.Empty((await Service<PurchaseReceiptService>().PurchaseReceiptListReference(new PurchaseTicketQueryRequest())).list);
    }
}
