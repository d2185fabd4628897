using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.Maui.ApplicationModel;
using StandIn.Server;
using VelviNix;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The POS sales reports on orders made and saved by the 006 code (a cash sale, a discounted card sale and a cash refund,
/// each test on a day of its own), on the operation log and on the member pay flows the server stand-in keeps.
/// </summary>
[Collection("api")]
public class PosSaleReportTests
{
    [Fact]
    public async Task BusinessDayShowsTheDaysOrdersByCategoryPayModeAndDiscountWithSumsThatMatch()
    {
        await using var server = await Start();
        var param = await SellDay(new DateTime(2001, 2, 3));
        var business = SaleReportBusiness.Instance;

        var categories = await business.QuerySaleSummary<BusinessDayReportCategoryItem>(param, SaleSummaryType.Category);
        var pays = await business.QueryPaySummary<BusinessDayReportPayItem>(param);
        var discounts = await business.QueryDiscountSummary<BusinessDayReportDiscountItem>(param);
        // All four queries read the same condition, so their sums must agree: the cash sale 13.5,
        // the card sale 3.2 and the refund -3 give a receivable of 13.7.
        var total = await business.QueryOrdersTotal<SaleProductSaleSummaryData>(param);

        Assert.Equal(3, total.Quantity);
        Assert.Equal(total.ReceivableAmount, categories.Sum(x => x.ReceivableAmount));
        Assert.Equal(total.ReceivableAmount, pays.Sum(x => x.Amount));
        Assert.Equal(["零食", "日用品", "饮料"], categories.Select(x => x.CategoryName));
        // Cash holds the sale and the refund, 13.5 - 3 = 10.5 over 2 orders, and card holds the
        // one 3.2 sale, so the pay rows add back to 13.7.
        Assert.Equal([("01", 2m, 10.5m), ("03", 1m, 3.2m)], pays.Select(x => (x.PayModeNo, x.Quantity, x.Amount)));
        var discount = Assert.Single(discounts);
        // The only discount is the card sale's bargain price: 3.9 - 3.2 = 0.7 on one line.
        Assert.Equal((PromotionType.ProductDiscount, 1m, 0.7m), (discount.PromotionType, discount.Quantity, discount.Amount));

        // Narrowing to pay mode 03 leaves only the card order, so the total drops to 3.2.
        param.PayModeNo = "03";
        Assert.Equal(3.2m, (await business.QueryOrdersTotal<SaleProductSaleSummaryData>(param)).ReceivableAmount);
        // PayModeNo is cleared first so that the invalid check is not also narrowed by pay mode,
        // and the test expects none of the three orders to count as invalid.
        param.PayModeNo = null;
        param.Invalid = true;
        Assert.Empty(await business.QueryPaySummary<BusinessDayReportPayItem>(param));
    }

    [Fact]
    public async Task SaleSummariesByProductCategoryBrandAndSupplierAddUpToTheSameAmountAndTheirFiltersNarrow()
    {
        await using var server = await Start();
        var param = await SellDay(new DateTime(2001, 3, 4));
        var service = new BusinessDataService();

        // Page 1 with 2 rows a page: three products were sold (1, 2 and 4), so the page holds 2 of
        // them and there are 2 pages, while the returned sum covers all 13.7, not only the page.
        var (products, sum, pages) = await service.SaleSummary<ReportSaleSummaryProductData>(param, SaleSummaryType.Product, 1, 2);
        Assert.Equal((2, 2), (products.Count, pages));
        Assert.Equal(13.7m, sum.ReceivableAmount);
        // Each grouping (product, category, brand and supplier) splits the same sales, so every
        // one of them must add up to 13.7.
        Assert.Equal(13.7m, (await SaleReportBusiness.Instance.QuerySaleSummary<ReportSaleSummaryProductData>(param, SaleSummaryType.Product)).Sum(x => x.ReceivableAmount));
        Assert.Equal(13.7m, (await SaleReportBusiness.Instance.QuerySaleSummary<ReportSaleSummaryCategoryData>(param, SaleSummaryType.Category)).Sum(x => x.ReceivableAmount));
        Assert.Equal(13.7m, (await SaleReportBusiness.Instance.QuerySaleSummary<ReportSaleSummaryBrandData>(param, SaleSummaryType.Brand)).Sum(x => x.ReceivableAmount));
        var suppliers = await SaleReportBusiness.Instance.QuerySaleSummary<ReportSaleSummarySupplierData>(param, SaleSummaryType.Supplier);
        Assert.Equal(13.7m, suppliers.Sum(x => x.ReceivableAmount));
        // Product 1's supplier row nets the sale and the refund: 2 sold at 3, less 1 returned,
        // gives quantity 1 and amount 3.
        Assert.Contains(suppliers, x => (x.SupplierName, x.Quantity, x.ReceivableAmount) == ("可口可乐饮料有限公司", 1m, 3m));

        // Category filter "1" keeps two of the three categories. It is cleared again before the
        // sale type is set, so the two filters never combine.
        param.CategoryId = "1";
        var food = await SaleReportBusiness.Instance.QuerySaleSummary<ReportSaleSummaryCategoryData>(param, SaleSummaryType.Category);
        Assert.Equal(["零食", "饮料"], food.Select(x => x.CategoryName));
        param.CategoryId = null;
        // Sale type "3" keeps only the refund line, whose quantity and amount are both negative.
        param.SaleType = "3";
        var refunded = Assert.Single(await SaleReportBusiness.Instance.QuerySaleItems(param, 1, 20));
        Assert.Equal(("可口可乐 330ml", -1m, -3m), (refunded.ProductName, refunded.Quantity, refunded.TotalReceivableAmonut));
    }

    [Fact]
    public async Task OperationLogIsSummedByWorkerModuleAndActionAndListedByFilter()
    {
        await using var server = await Start();
        // The logged-in cashier is kept so that finally can restore it, because
        // BusinessConsts.Worker is static and the tests that follow read it.
        var cashier = BusinessConsts.Worker;
        // A worker number built from TickCount64 differs from run to run, so only this run's log
        // rows match the worker filter below.
        BusinessConsts.Worker = new Worker { Id = "log-test", No = "L" + Environment.TickCount64, Name = "日志员" };
        try
        {
            await LogBusiness.Instance.WriteAsync(new LogVModel { Action = LogAction.Insert, Module = ModuleKeyCode.销售下单, LogInfo = "交班", Amount = 12.5m });
            await LogBusiness.Instance.WriteAsync(new LogVModel { Action = LogAction.KeypadEvent, Module = ModuleKeyCode.OpenCashDrawer, LogInfo = "开钱箱" });
            await LogBusiness.Instance.WriteAsync(new LogVModel { Action = LogAction.KeypadEvent, Module = ModuleKeyCode.OpenCashDrawer, LogInfo = "开钱箱" });
            var today = DateTime.Today;
            var no = BusinessConsts.Worker.No;

            // Summary mode (true) groups by module: the two cash-drawer entries give count 2 and
            // amount 0, and the sale entry gives count 1 and 12.5.
            var summary = await LogBusiness.Instance.QueryLog<ReportOperationLogSummaryData>(today, today, no, null, null, true, 1, 20);
            Assert.Equal([(ModuleKeyCode.OpenCashDrawer, 2, 0m), (ModuleKeyCode.销售下单, 1, 12.5m)], summary.Select(x => (x.Module, x.Quantity, x.Amount)));
            // Detail mode (false) with the module filter returns the single matching entry, with
            // its text and the name of the worker who wrote it.
            var detail = await LogBusiness.Instance.QueryLog<ReportOperationLogSummaryDetail>(today, today, no, ModuleKeyCode.销售下单, null, false, 1, 20);
            Assert.Equal(("交班", "日志员"), (Assert.Single(detail).LogInfo, detail[0].WorkerName));
            // Filtering by action instead of module counts the two keypad entries.
            Assert.Equal(2, await LogBusiness.Instance.CountLog(today, today, no, null, LogAction.KeypadEvent, false));
            // A range that ends yesterday misses every entry written today, so the count is 0.
            Assert.Equal(0, await LogBusiness.Instance.CountLog(today.AddDays(-3), today.AddDays(-1), no, null, null, true));
        }
        finally
        {
            BusinessConsts.Worker = cashier;
        }
    }

    [Fact]
    public async Task ErrorPayListsAPaymentLeftWaitingUntilItsReCheckSettlesItAndAnOrderTakesIt()
    {
        await using var server = await Start();
        var business = SaleReportBusiness.Instance;
        var logs = OnLinePayLogBusiness.Instance;
        var wechat = OrderBusiness.GetPayMode(BusinessConsts.PAYMODE_CODE_WEIXIN, true);
        var tradeNo = MemberBusiness.Instance.NewTradeNo();
        // Listed repeats one query with fixed filters (sale type, today and this trade number), so
        // only this test's payment can appear in it.
        Task<List<OnLinePayLog>> Listed() => business.QueryErrorPayLogs(DateTime.Today, DateTime.Today, OnLinePayBusTypeEnum.销售, "1001", tradeNo, null, null, 1, 20);

        // Over the no-password limit: left waiting for the payer's password
        var password = VelviNixApi.PasswordSeconds;
        // The wait is cut to one second, so the 1200 ms delay below outlasts it. PasswordSeconds
        // is static, which is why finally restores it.
        VelviNixApi.PasswordSeconds = TimeSpan.FromSeconds(1);
        try
        {
            var waiting = await logs.BarcodePay(OnLinePayBusTypeEnum.销售, tradeNo, await OrderBusiness.Instance.GeneratePayNo(), wechat, 1200m, "134567890123456789");
            Assert.True(waiting.IsNeedQuery);
            // While the payment waits, its log is listed with status Pay.
            Assert.Equal(OrderStaus.Pay, Assert.Single(await Listed()).Status);
            // The refund type finds nothing, because the payment was logged under the sale type.
            Assert.Empty(await business.QueryErrorPayLogs(DateTime.Today, DateTime.Today, OnLinePayBusTypeEnum.销售退款, null, tradeNo, null, null, 1, 20));
            await Task.Delay(1200);

            // The re-check settles it; paid but in no order, it stays listed until an order takes it
            await logs.QueryBarcodePay(Assert.Single(await Listed()));
            var settled = Assert.Single(await Listed());
            // With the type filters left null, the count still finds just this one log, now at
            // PaySuccess.
            Assert.Equal((OrderStaus.PaySuccess, 1), (settled.Status, await business.CountErrorPayLogs(DateTime.Today, DateTime.Today, null, null, tradeNo, null, null)));
            // Once the log is marked Quoted against the trade number, it no longer qualifies, and
            // the list empties.
            await logs.UpdatePayLogQuoteStatus(settled.PayNo, settled.VoucherNo, OnlinePayQuoteStatusEnum.Quoted, tradeNo, settled.PayNo);
            Assert.Empty(await Listed());
        }
        finally
        {
            VelviNixApi.PasswordSeconds = password;
        }
    }

    [Fact]
    public async Task PayFlowsComeFromTheServerTheRechargeListAndThePlusRecordsByDaysToTheirEnd()
    {
        await using var server = await Start();
        var api = new MemberApi();
        var member = await api.QueryMemberInfo("mobile", "13800000001");
        var scheme = await api.QueryMemberCardRechargeScheme("80000001");
        await api.MemberCardRecharge(new MemberCardRechargeRequest { TradeNo = "R1", CardNo = "80000001", RechargeAmount = 100, ActualAmount = 100, SchemeId = scheme.id, PayTypeNo = "01", PayTypeName = "现金" });
        // The 30-day Plus scheme is picked so that the days filter below can find its record.
        var month = (await api.PlusMemberRechargeSchemeQuery(member.Id)).First(x => x.EffectiveDay == 30);
        await api.PlusMemberRecharge(new PlusMemberRechargeOrder
        {
            ClientId = "p1", TradeNo = "P1", PlusProgrammeId = month.Id, PlusDetailId = month.DetailId, MemberId = member.Id, MemberName = member.Name,
            PaidAmount = month.Price, Pays = [new() { No = "01", Name = "现金", PaidAmount = month.Price }],
        });

        var recharge = Assert.Single((await api.MemberRechargeRecordList(0, 1, 20, "R1")).ListData);
        // The record carries the recharge amount, the pay name and the name of the cashier who
        // logged in at Start.
        Assert.Equal((100m, "现金", "王收银"), (recharge.chargeAmount, recharge.payTypeName, recharge.workerName));
        // The list is read by the page asked for: one recharge a page, page 2 holds another one.
        await api.MemberCardRecharge(new MemberCardRechargeRequest { TradeNo = "R2", CardNo = "80000001", RechargeAmount = 100, ActualAmount = 100, SchemeId = scheme.id, PayTypeNo = "01", PayTypeName = "现金" });
        var first = Assert.Single((await api.MemberRechargeRecordList(0, 1, 1)).ListData);
        Assert.NotEqual(first.tradeNo, Assert.Single((await api.MemberRechargeRecordList(0, 2, 1)).ListData).tradeNo);
        string Day(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");
        // Filtering by 30 days for today finds the Plus recharge. A 7-day filter finds nothing,
        // and neither does a range ending yesterday, since every record was made today.
        Assert.Single((await api.PayFlowRechargePlus("1", "", "30", Day(0), Day(0), 1, 20)).ListData);
        Assert.Empty((await api.PayFlowRechargePlus("1", "", "7", Day(0), Day(0), 1, 20)).ListData);
        Assert.Empty((await api.PayFlowRechargePlus("", "", "", Day(-3), Day(-1), 1, 20)).ListData);
    }

    /// <summary>
    /// On one day: a cash sale of two colas and a bag of chips (13.5), a card sale of tissues sold at 3.2 instead of 3.9,
    /// and a cash refund of one cola (-3); the report condition for that day.
    /// </summary>
    private static async Task<SaleReportParam> SellDay(DateTime day)
    {
        // Cash sale: two of product 1 at 3 and one of product 2 at 7.5, 13.5 in all.
        var sale = await Order(day, "01", ("1", 2m), ("2", 1m));
        var card = await Order(day, "03", ("4", 1m));
        // The discount is added after Order has priced the line, so CalculateOrder has to run
        // again for the 3.2 bargain price to take effect.
        var discount = PromotionBusiness.NewPromotion(card.Items[0], PromotionType.ProductDiscount);
        discount.BargainPrice = 3.2m;
        card.Items[0].Promotions.Add(discount);
        await PromotionEngine.CalculateOrder(card);
        var refund = await Order(day, "01", ("1", -1m));
        // OrgTradeNo ties the refund to the cash sale it returns.
        refund.OrgTradeNo = sale.TradeNo;
        foreach (var order in new[] { sale, card, refund })
        {
            // Pay runs before the save, so the stored order carries its pay, its status and the
            // upload flag.
            Pay(order);
            // Each of the three saves is expected to return false.
            Assert.False(await new TakeoutOrderBusiness().SaveOrderObject(order, true));
        }
        // Begin and end are the same day, and Order stamps every order at 10:00 of that day, so
        // all three fall inside.
        return new SaleReportParam { BeginTime = day, EndTime = day };
    }

    private static async Task<OrderObject> Order(DateTime day, string payNo, params (string productId, decimal quantity)[] lines)
    {
        var order = OrderBusiness.Instance.NewOrderObject();
        order.TradeNo = MemberBusiness.Instance.NewTradeNo();
        // The finish time is 10:00 on the given day, in the text form the order stores.
        order.FinishDate = day.AddHours(10).ToString("yyyy-MM-dd HH:mm:ss");
        // Ext1 carries the pay mode number, which Pay reads back.
        order.Ext1 = payNo;
        // One negative line is enough to make the whole order a retail return.
        if (lines.Any(x => x.quantity < 0))
        {
            order.CashierAction = CashierAction.RetailSalesReturn;
        }
        foreach (var (productId, quantity) in lines)
        {
            // Single throws unless exactly one sellable product has this id.
            var product = ProductBusiness.Instance.GetPosCanSaleProduct().Single(x => x.Id == productId);
            var item = OrderBusiness.Instance.NewOrderItem(order, product, OrderItemJoinType.Normal);
            item.Quantity = quantity;
            // GenerateOrderItem returns a tuple whose third item holds the lines to add.
            var result = OrderBusiness.Instance.GenerateOrderItem(order, product, item, true);
            order.Items.AddRange(result.Item3);
        }
        // Prices and promotions are worked out once, after every line is in.
        await PromotionEngine.CalculateOrder(order);
        return order;
    }

    /// <summary>
    /// Paid in full by the order's pay mode, finished (a refund as returned) and uploaded.
    /// </summary>
    private static void Pay(OrderObject order)
    {
        var payMode = OrderBusiness.GetPayMode(order.Ext1);
        // The pay covers the whole receivable, so a refund's pay is negative as well: -3 for the
        // returned unit.
        var pay = OrderBusiness.Instance.OrderPaySetValue(new OrderPay
        {
            No = payMode.No, Name = payMode.Name, Amount = order.ReceivableAmount, PaidAmount = order.ReceivableAmount, OrderNo = 1, FinishDate = order.FinishDate,
        }, order);
        order.Pays.Add(pay.Item3);
        order.PaidAmount = order.ReceivableAmount;
        // The status follows the cashier action that Order set: a return for the refund, a
        // finished sale for the rest.
        order.OrderStatus = order.CashierAction == CashierAction.RetailSalesReturn ? OrderStatus.Return : OrderStatus.Finish;
        // Already uploaded: the upload job (a few orders a run) is left to other tests' orders
        order.UploadStatus = 1;
    }

    /// <summary>
    /// The server stand-in with the seed, the device registered, the cashier logged in on a shift and the data downloaded.
    /// </summary>
    private static async Task<IAsyncDisposable> Start()
    {
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"));
        // The app's startup code runs here with a zero handle instead of an Android one.
        new DALLALIN.RENRIRA.AndroidClient.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await new InitBusiness().CreateTables();
        await BusinessDataCache.LoadCache(_ => { });
        // The registration reply is saved as the Authc row, and UpdateCache then reloads that
        // type, so later calls read the new registration.
        var authc = await new CommonApi().Register("1001", "001", BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
        await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
        await BusinessDataCache.Cache.UpdateCache<Authc>();
        // The third item of the login reply is the worker the app treats as logged in.
        BusinessConsts.Worker = (await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" })).Item3;
        await new OverShiftBusiness().BuilderShiftLog();
        await new DownloadDataBusiness(true).StartDownload();
        // Promotion tickets are cached last, after the download has finished.
        PromotionBusiness.CachePromotionTicket();
        return server;
    }
}
