using Android.Runtime;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using StandIn.Server;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The inventory jobs through the app's own 002 services, as its start registers them, against the server stand-in:
/// count batch, stock count, variance audit, quick count.
/// </summary>
[Collection("api")]
public class InventoryTests
{
    /// <summary>
    /// Order matters: the server must be listening on the API port before OnCreate and the admin
    /// login reach it.
    /// </summary>
    private static async Task<WebApplication> StartAsync()
    {
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"));
        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await Service<CommonService>().Login(new LoginVModel { tenantId = "1001", userName = "admin", password = "123456" }, false);
        return server;
    }

    /// <summary>
    /// Resolves from IPlatformApplication.Current, so it is usable only after StartAsync has run
    /// OnCreate; GetRequiredService throws when T is not registered.
    /// </summary>
    private static T Service<T>() => IPlatformApplication.Current.Services.GetRequiredService<T>();

    /// <summary>
    /// A count batch of warehouse 1 for the categories 饮料 and 零食 (cola 101, crisps 201 and 202).
    /// </summary>
    private static Task<BaseTicketVModel> ApplyForDrinksAndSnacks() =>
        Service<InventoryApplyService>().InventoryApplyAdd(new InventoryApplyAddRequest { warehouseId = 1, storeId = 1, type = 3, detailList = [3, 4] });

    /// <summary>
    /// Counts specs of the batch from its goods rows, as the product list page does, and submits them as a new count.
    /// </summary>
    private static async Task<BaseTicketVModel> Count(long checkId, params (long SpecId, decimal Quantity)[] lines)
    {
        var checks = Service<InventoryCheckService>();
        var rows = (await checks.InventoryGoodsLists(new InventoryProductRequest { checkId = checkId, property = "categoryId" })).list;
        var counted = lines.Select(l =>
        {
            // Single throws when a requested spec is not among the batch's goods rows, so only
            // goods the batch covers can be counted; the quantity is written into the row
            // dictionary that is then submitted as is.
            var row = rows.Single(o => o.GetValueOrDefault("specId").ToLong() == l.SpecId);
            row["checkQuantity"] = l.Quantity;
            return row;
        }).ToList();
        // The submit carries the batch's extended details from InventoryApplyExtend; with no lines
        // the counted list is empty, and the submit refuses it.
        return await checks.InventoryCheckSubmit(await Service<InventoryApplyService>().InventoryApplyExtend(checkId), new InventoryCheckVModel(), counted);
    }

    /// <summary>
    /// Reads only the first page of up to 50 products of warehouse 1; Single throws if the spec is
    /// not on that page.
    /// </summary>
    private static async Task<decimal> Stock(long specId) =>
        (await Service<QuickInventoryService>().QuickInventoryProductQuery(new QuickInventoryProductRequest { warehouseId = 1, pageSize = 50 })).list
            .Single(o => o.GetValueOrDefault("specId").ToLong() == specId).GetValueOrDefault("stockQuantity").ToDecimal();

    /// <summary>
    /// Expects exactly one batch with this number; the tests see 0 for a new batch, 1 once a count
    /// is submitted and 2 after its variance audit.
    /// </summary>
    private static async Task<int> ApplyStatus(string no) =>
        (await Service<InventoryApplyService>().InventoryApplyLists(new InventoryListRequest { checkNo = no })).list.Single().GetValueOrDefault("status").ToInt();

    [Fact]
    public async Task BatchIsAppliedForChosenCategoriesOnly()
    {
        await using var server = await StartAsync();
        var applies = Service<InventoryApplyService>();

        var refused = await Assert.ThrowsAsync<MessageException>(() => applies.InventoryApplyAdd(new InventoryApplyAddRequest { warehouseId = 1, type = 3, detailList = [] }));
        Assert.Equal("请选择盘点类别", refused.Message);

        var batch = await ApplyForDrinksAndSnacks();
        // A new batch starts at status 0, its categories come back in the chosen order, and its
        // goods are exactly the three specs of those categories.
        Assert.Equal(0, await ApplyStatus(batch.ticketNo));
        Assert.Equal(["饮料", "零食"], (await applies.InventoryApplyExtend(batch.ticketId)).categorys.Select(o => o.name));
        var goods = (await Service<InventoryCheckService>().InventoryGoodsLists(new InventoryProductRequest { checkId = batch.ticketId, property = "categoryId" })).list;
        Assert.Equal([101L, 201L, 202L], goods.Select(o => o.GetValueOrDefault("specId").ToLong()));
    }

    [Fact]
    public async Task CountIsSubmittedAgainstBatchAndDeletedWhileUnaudited()
    {
        await using var server = await StartAsync();
        var checks = Service<InventoryCheckService>();
        var batch = await ApplyForDrinksAndSnacks();

        var empty = await Assert.ThrowsAsync<MessageException>(() => Count(batch.ticketId));
        Assert.Equal("请添加盘点商品", empty.Message);

        // Submitting the count moves the batch from 0 to 1; deleting that unaudited count below
        // leaves no counts and puts the batch back at 0.
        var count = await Count(batch.ticketId, (101, 130), (201, 50));
        Assert.Equal(1, await ApplyStatus(batch.ticketNo));
        var detail = await checks.InventoryCheckDetail(count.ticketId);
        Assert.Equal([130m, 50m], detail.checkDetails.Select(o => o.GetValueOrDefault("checkQuantity").ToDecimal()));
        Assert.Single((await checks.InventoryCheckLists(new InventoryListRequest { checkNo = "6900000000028" })).list);

        await checks.InventoryCheckDelete(detail.checkTicket);
        Assert.Empty((await checks.InventoryCheckLists(new InventoryListRequest())).list);
        Assert.Equal(0, await ApplyStatus(batch.ticketNo));
    }

    [Fact]
    public async Task VarianceAuditMovesSelectedRowsByTheirDifferenceAndFinishesBatch()
    {
        await using var server = await StartAsync();
        var variance = Service<InventoryVarianceService>();
        var batch = await ApplyForDrinksAndSnacks();
        var count = await Count(batch.ticketId, (101, 130), (201, 50), (202, 41));

        // Worked numbers: counts of 130, 50 and 41 give varianceQuantity 10, -10 and 1, so stock
        // before was 120, 60 and 40 (count minus variance), totalling 220 against the counted 221.
        var rows = (await variance.InventoryVarianceDetail(new InventoryVarianceDetailRequest { checkId = batch.ticketId })).list;
        Assert.Equal([10m, -10m, 1m], rows.Select(o => o.GetValueOrDefault("varianceQuantity").ToDecimal()));
        var total = await variance.InventoryVarianceTotal(batch.ticketId);
        Assert.Equal((220m, 221m), (total.stockQuantity, total.checkQuantity));
        // Clears every selection (0), then selects only the first two rows (1) with a reason, so
        // the audit sets 101 to 130 and 201 to 50 while 202 keeps 40 although it was counted at
        // 41.
        await variance.InventoryVarianceSelectAllOrNot(batch.ticketId, 0);
        await variance.InventoryVarianceSelectOrNot([.. rows.Take(2).Select(o => new IdAndReasonVModel { id = o.GetValueOrDefault("id").ToLong(), reason = "盘点" })], 1);

        // The audit finishes the batch (status 2) and its count (status 1); a second audit of the
        // same batch is refused.
        await variance.InventoryVarianceAudit(batch.ticketId);
        Assert.Equal((130m, 50m, 40m), (await Stock(101), await Stock(201), await Stock(202)));
        Assert.Equal(2, await ApplyStatus(batch.ticketNo));
        Assert.Equal(1, (await Service<InventoryCheckService>().InventoryCheckDetail(count.ticketId)).checkTicket.status);
        var again = await Assert.ThrowsAsync<MessageException>(() => variance.InventoryVarianceAudit(batch.ticketId));
        Assert.Equal("该盘点批号已完成盘点", again.Message);
    }

    [Fact]
    public async Task QuickCountAuditSetsCountedStockAndOnlyUnauditedIsDeleted()
    {
        await using var server = await StartAsync();
        var quick = Service<QuickInventoryService>();
        // Spec 301 is counted by batch: its single batch number in warehouse 1 is looked up first
        // and sent with its count line.
        var batchNo = (await Service<InventoryCheckService>().GetBatchProductList(new BatchProductQueryRequest { warehouseId = 1, specId = 301, isZero = 1 })).list.Single().batchNo;

        var empty = await Assert.ThrowsAsync<MessageException>(() => quick.QuickInventorySubmit(new QuickInventorySubmitRequest { warehouseId = 1 }));
        Assert.Equal("请选择盘点商品", empty.Message);

        var counted = await quick.QuickInventorySubmit(new QuickInventorySubmitRequest
        {
            warehouseId = 1,
            details = [new() { specId = 101, checkQuantity = 100 }, new() { specId = 301, checkQuantity = 18, batchNo = batchNo }],
        });
        // This second quick count is never audited, so spec 201 stays at 60.
        var other = await quick.QuickInventorySubmit(new QuickInventorySubmitRequest { warehouseId = 1, details = [new() { specId = 201, checkQuantity = 7 }] });
        await quick.QuickInventoryAudit(counted.ticketId);
        Assert.Equal((100m, 18m, 60m), (await Stock(101), await Stock(301), await Stock(201)));

        // An audited quick count cannot be deleted, but the unaudited one can, which leaves only
        // the audited count in the list with status 1.
        var audited = await Assert.ThrowsAsync<MessageException>(() => quick.QuickInventoryDelete(counted.ticketId));
        Assert.Equal("已审核的单不能删除", audited.Message);
        await quick.QuickInventoryDelete(other.ticketId);
        var list = (await quick.QuickInventoryList(new QuickInventoryListRequest())).list;
        Assert.Equal([(counted.ticketNo, 1)], list.Select(o => (o.GetValueOrDefault("no").ToStr(), o.GetValueOrDefault("status").ToInt())));
    }
}
