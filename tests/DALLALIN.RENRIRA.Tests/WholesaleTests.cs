using Android.Runtime;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Newtonsoft.Json;
using StandIn.Server;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The wholesale jobs through the app's own services against the server stand-in: customer list, order, sale from
/// an order and return from a sale, with the stock they move (seed: warehouse 1 holds 120 cola, 60 chips).
/// </summary>
[Collection("api")]
public class WholesaleTests
{
    /// <summary>
    /// Barcodes used as search keywords. Each must match exactly one product in warehouse 1.
    /// </summary>
    private const string Cola = "6900000000011";
    private const string Chips = "6900000000028";

    private static async Task<WebApplication> StartAsync()
    {
        // Unlike the member tests, every test here uses the same server folder under the process's
        // data directory.
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"));
        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await Service<CommonService>().Login(new LoginVModel { tenantId = "1001", userName = "admin", password = "123456" }, false);
        return server;
    }

    private static T Service<T>() => IPlatformApplication.Current.Services.GetRequiredService<T>();

    /// <summary>
    /// A product line of warehouse 1 with the given quantity, as the product list hands it to the cart.
    /// </summary>
    private static async Task<WholesaleTicketProductVModel> Line(string barcode, decimal quantity)
    {
        // Assert.Single requires the keyword to find exactly one line. The quantity is set on the
        // returned line, as the cart would set it.
        var line = Assert.Single((await Service<WholesaleOrderService>().WholesaleProductList(new WholesaleProductListRequest { warehouseId = 1, keyword = barcode })).list);
        line.quantity = quantity;
        return line;
    }

    /// <summary>
    /// Fetches a line with quantity 0 only to read its warehouse stock.
    /// </summary>
    private static async Task<decimal> Stock(string barcode) => (await Line(barcode, 0)).warehouseStock;

    private static async Task<BaseTicketVModel> AuditedOrder(params WholesaleTicketProductVModel[] lines)
    {
        var orders = Service<WholesaleOrderService>();
        // The spread turns the params array into the collection the submit call takes. The order
        // is audited right after it is submitted, and the submit result, with its ticket id and
        // number, is returned.
        var order = await orders.WholesaleOrderSubmit(new WholesaleOrderVModel { customerId = 1, warehouseId = 1, salesman = "1002" }, [.. lines]);
        await orders.WholesaleOrderAudit(order.ticketId);
        return order;
    }

    [Fact]
    public async Task CustomerListFiltersByLevelAndRouteAndPages()
    {
        await using var server = await StartAsync();
        var customers = Service<CustomerService>();

        var level1 = await customers.WholesaleCustomerList(new CustomerQueryRequest { levelId = 1 });
        // Level 1 holds C001 and C003, in that order.
        Assert.Equal(new[] { "C001", "C003" }, level1.list.Select(o => o.code));
        Assert.Equal("一级客户", level1.list[0].levelName);

        // With page size 1, page 2 holds only the second of the two route-2 customers, while
        // totalCount still counts both.
        var route2 = await customers.WholesaleCustomerList(new CustomerQueryRequest { routeId = 2, pageSize = 1, pageNumber = 2 });
        Assert.Equal(2, route2.totalCount);
        Assert.Equal("城西小卖部", Assert.Single(route2.list).name);
    }

    [Fact]
    public async Task OrderOfTwoProductsIsAuditedAndOnlyADraftIsDeleted()
    {
        await using var server = await StartAsync();
        var orders = Service<WholesaleOrderService>();

        var order = await AuditedOrder(await Line(Cola, 10), await Line(Chips, 5));
        var full = await orders.WholesaleOrderFullGet(order.ticketId);
        Assert.Equal(1, full.ticket.status);
        Assert.Equal("东城便利店", full.ticket.customerName);
        // 10 cola and 5 chips total 57.5. Together with the 47.5 below for 6 cola and 5 chips,
        // this makes cola 2.5 and chips 6.5.
        Assert.Equal(57.5m, full.ticket.amount);
        Assert.Equal(new[] { 10m, 5m }, full.details.Select(o => o.quantity));
        // Auditing an order moves no stock: cola stays at 120.
        Assert.Equal(120m, await Stock(Cola));

        var audited = await Assert.ThrowsAsync<MessageException>(() => orders.WholesaleOrderDelete(order.ticketId));
        Assert.Equal("已审核的单据不能删除", audited.Message);
        var one = await Line(Cola, 1);
        // An order submitted without auditing stays a draft and can be deleted. Afterwards only
        // the audited order remains in the list, whose rows are read by "no".
        var draft = await orders.WholesaleOrderSubmit(new WholesaleOrderVModel { customerId = 2, warehouseId = 1 }, [one]);
        await orders.WholesaleOrderDelete(draft.ticketId);
        Assert.Equal(order.ticketNo, Assert.Single((await orders.WholesaleOrderList(new WholesaleOrderQueryRequest())).list)["no"]);

        // An order without a customer is refused before anything is stored.
        var noCustomer = await Assert.ThrowsAsync<MessageException>(() => orders.WholesaleOrderSubmit(new WholesaleOrderVModel { warehouseId = 1 }, [one]));
        Assert.Equal("请选择客户", noCustomer.Message);
    }

    [Fact]
    public async Task SaleFromOrderLowersStockAndCountsAgainstTheOrder()
    {
        await using var server = await StartAsync();
        var orders = Service<WholesaleOrderService>();
        var sells = Service<WholesaleSellService>();
        var order = await AuditedOrder(await Line(Cola, 10), await Line(Chips, 5));

        // Turns the order's lines into sale lines. Cola drops from 10 to 6, and chips keep their
        // 5.
        var lines = (await orders.WholesaleOrderFullGet(order.ticketId)).ConvertToProdcut(true);
        lines[0].quantity = 6;
        var ticket = new WholesaleSellVModel { orderId = order.ticketId, customerId = 1, warehouseId = 1, deliverWorker = "1003" };
        var sale = await sells.WholesaleSellSubmit(ticket, lines);
        // Submitting a sale alone moves no stock. Only the audit below does.
        Assert.Equal(120m, await Stock(Cola));
        await sells.WholesaleSellAudit(sale.ticketId);

        // The audit takes 6 cola (120 − 6 = 114) and 5 chips (60 − 5 = 55), and the order records
        // 47.5 shipped.
        Assert.Equal(114m, await Stock(Cola));
        Assert.Equal(55m, await Stock(Chips));
        var orderNow = (await orders.WholesaleOrderFullGet(order.ticketId)).ticket;
        Assert.Equal(2, orderNow.refStatus);
        Assert.Equal(47.5m, orderNow.outAmount);
        Assert.Equal(1, (await sells.WholesaleSellFullGet(sale.ticketId)).ticket.status);

        var rest = (await orders.WholesaleOrderFullGet(order.ticketId)).ConvertToProdcut(true);
        // What is left to ship from the order: cola 10 − 6 = 4, chips 5 − 5 = 0.
        Assert.Equal(new[] { 4m, 0m }, rest.Select(o => o.quantity));
        rest[0].quantity = 5;
        // Asking for 5 cola against the 4 still open on the order is refused at submit.
        var past = await Assert.ThrowsAsync<MessageException>(() => sells.WholesaleSellSubmit(new WholesaleSellVModel { orderId = order.ticketId, customerId = 1, warehouseId = 1 }, [rest[0]]));
        Assert.Equal("商品[可口可乐]超出订单未发货数量", past.Message);

        // A sale with no order accepts 200 cola at submit. The audit refuses it because 114 are in
        // stock, and stock stays unchanged.
        var tooMuch = await sells.WholesaleSellSubmit(new WholesaleSellVModel { customerId = 2, warehouseId = 1 }, [await Line(Cola, 200)]);
        var short_ = await Assert.ThrowsAsync<MessageException>(() => sells.WholesaleSellAudit(tooMuch.ticketId));
        Assert.Equal("商品[可口可乐]库存不足", short_.Message);
        Assert.Equal(114m, await Stock(Cola));
    }

    [Fact]
    public async Task ReturnFromSaleRaisesStockOnceOnly()
    {
        await using var server = await StartAsync();
        var sells = Service<WholesaleSellService>();
        var returns = Service<WholesaleReturnService>();
        var sale = await sells.WholesaleSellSubmit(new WholesaleSellVModel { customerId = 1, warehouseId = 1 }, [await Line(Cola, 10)]);
        await sells.WholesaleSellAudit(sale.ticketId);
        // The audited sale of 10 takes cola from 120 to 110.
        Assert.Equal(110m, await Stock(Cola));

        var lines = (await sells.WholesaleSellFullGet(sale.ticketId)).ConvertToProdcut(true);
        // The return's orderId is the sale's ticket id, which ties it to that sale's returnable
        // quantities.
        var back = await returns.WholesaleReturnSubmit(new WholesaleReturnVModel { orderId = sale.ticketId, customerId = 1, warehouseId = 1 }, lines);
        await returns.WholesaleReturnAudit(back.ticketId);

        // Auditing the return restores the 10 cola, bringing stock back to 120.
        Assert.Equal(120m, await Stock(Cola));
        var full = await returns.WholesaleReturnFullGet(back.ticketId);
        Assert.Equal(1, full.ticket.status);
        Assert.Equal(10m, Assert.Single(full.details).returnQuantity);
        Assert.Equal(3, (await sells.WholesaleSellFullGet(sale.ticketId)).ticket.refStatus);

        // Returning the same 10 again is refused, since nothing returnable is left on the sale.
        var again = await Assert.ThrowsAsync<MessageException>(() => returns.WholesaleReturnSubmit(new WholesaleReturnVModel { orderId = sale.ticketId, customerId = 1, warehouseId = 1 }, lines));
        Assert.Equal("商品[可口可乐]超出销售单可退数量", again.Message);

        // A confirmation time in milliseconds, as the comment on the ticket gives it, is kept.
        Assert.Equal(1765000000000L, JsonConvert.DeserializeObject<WholesaleReturnVModel>("{\"confirmTimeStamp\":1765000000000}")!.confirmTimeStamp);
    }
}
