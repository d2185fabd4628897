using System.Text;
using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Tasks;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using StandIn.Server;
using VelviNix;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The POS checkout through the 006 business code on the seed data of the server stand-in: a cash order with maling and
/// change saved, printed to the network printer stand-in and uploaded; member card pay with its password; barcode pay
/// through LORRATECApi and the VelviNix stand-in's ledger; coupon and gift card; the refund of one item back to each pay.
/// </summary>
[Collection("api")]
public class PosCheckoutTests
{
    /// <summary>
    /// Static, so it holds across tests; it is set only after the shift log and the download
    /// succeed, so a failure before that makes the next test repeat the one-time setup.
    /// </summary>
    private static bool _downloaded;

    private readonly OrderBusiness orders = OrderBusiness.Instance;

    /// <summary>
    /// A fresh server (seed members, cards, coupons) with the printer stand-in; the device registered, the cashier logged in
    /// on a shift and the data downloaded once per test process; the sale ticket printed on a network printer at the stand-in.
    /// </summary>
    private static async Task<WebApplication> StartCheckout()
    {
        var printerAddress = $"127.0.{Random.Shared.Next(1, 250)}.{Random.Shared.Next(2, 250)}";
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"),
            Path.Combine(AppContext.BaseDirectory, "seed.json"), 0, printerAddress);
        // The first guarded block builds the app, its local tables and cache before the device
        // registers; the second runs after the login, building the shift log and downloading data.
        if (!_downloaded)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            new DALLALIN.RENRIRA.AndroidClient.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
            await new InitBusiness().CreateTables();
            await BusinessDataCache.LoadCache(_ => { });
        }
        // 每个测试的服务端是新的：重新绑定设备、登录
        var authc = await new CommonApi().Register("1001", "001", BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
        // The register response is copied into Authc and the cache is reloaded, so the cached
        // registration matches this start's server.
        await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
        await BusinessDataCache.Cache.UpdateCache<Authc>();
        BusinessConsts.Worker = (await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" })).Item3;
        if (!_downloaded)
        {
            await new OverShiftBusiness().BuilderShiftLog();
            await new DownloadDataBusiness(true).StartDownload();
            _downloaded = true;
        }
        BusinessConsts.Online = true;
        await BusinessDataCache.Cache.InsertOrReplace(new PrinterItem
        {
            Id = "checkout-printer", Name = "前台", Port = "网口", IpAddress = printerAddress, DynamicLibrary = "通用打印模式", PageWidth = 80,
            CutType = "切纸", BeepType = "不蜂鸣", InitCommand = "27,64", NormalCommand = "27,33,0", CutPageCommand = "29,86,66,0",
            AlignLeftCommand = "27,97,48", AlignCenterCommand = "27,97,49", DoubleHeightCommand = "27,33,16", DoubleWidthHeightCommand = "27,33,48",
            FeedBackCommand = "27,101,n", CashboxCommand = "27,112,0,48,192",
        });
        // 别的测试留下的打印小票（如不在的 USB 打印机）不算
        await BusinessDataCache.Cache.Execute("DELETE FROM pos_printer_ticket");
        await BusinessDataCache.Cache.InsertOrReplace(new PrinterTicket { Id = "checkout-sell", PrintTicket = nameof(PrintTicketEnum.Sell), PrinterId = "checkout-printer", Copies = 1 });
        await BusinessDataCache.Cache.UpdateCache<PrinterItem>();
        await BusinessDataCache.Cache.UpdateCache<PrinterTicket>();
        // 结账单模板：第5个区域（下标4）是商品循环；7、9 是会员区域，8 是礼品卡区域
        await BusinessDataCache.Cache.SaveConfig(BusinessConsts.PrintTemplate.GroupPrintTemplate, $"Print_{PrintTicketEnum.Sell.ToStr()}_{BusinessConsts.TenantId}_80", """
            {"Template":{"PrintAreas":[
             {"SortIndex":1,"Items":[{"ItemCode":"OrderNo","Title":"交易号","CutType":"ChangeLine","NewLine":true,"Width":42}]},
             {"SortIndex":2,"Items":[]},{"SortIndex":3,"Items":[]},{"SortIndex":4,"Items":[]},
             {"SortIndex":5,"LoopDataSourceProperty":"Products","Items":[{"ItemCode":"ProductName","CutType":"ChangeLine","NewLine":true,"Width":42}]},
             {"SortIndex":6,"Items":[{"ItemCode":"Wipe","Title":"抹零","CutType":"ChangeLine","NewLine":true,"Width":42}]},
             {"SortIndex":10,"LoopDataSourceProperty":"PayDetails","Items":[{"ItemCode":"PaymentName","CutType":"ChangeLine","NewLine":true,"Width":42}]}]}}
            """);
        return server;
    }

    private async Task<OrderObject> NewOrder(params string[] productIds)
    {
        var order = orders.NewOrderObject();
        foreach (var id in productIds)
        {
            // Each id must match exactly one saleable product; promotions are calculated before
            // checkout begins, so ReceivableAmount is final when a test reads it.
            var product = ProductBusiness.Instance.GetPosCanSaleProduct().Single(x => x.Id == id);
            order.Items.AddRange(orders.GenerateOrderItem(order, product, orders.NewOrderItem(order, product, OrderItemJoinType.Normal), true).Item3);
        }
        await PromotionEngine.CalculateOrder(order);
        await orders.BeginCheckout(order);
        return order;
    }

    private static PayMode Mode(string no) => OrderBusiness.GetPayMode(no, true);

    /// <summary>
    /// Runs the upload job (5 orders a run, other tests' orders too) until <paramref name="text"/> is in what the server holds.
    /// </summary>
    private static async Task<string> ServerOrders(string text)
    {
        using var http = new HttpClient();
        var held = string.Empty;
        // Runs the upload job at most ten times; the last response is returned even if the text
        // never showed up, and the caller's assertion then fails.
        for (var i = 0; i < 10 && !held.Contains(text); i++)
        {
            await new OrderUploadJob().Execute();
            held = await http.GetStringAsync($"http://127.0.0.1:{TestPlatform.ApiPort}/admin/pos/orders");
        }
        return held;
    }

    private static async Task<string> PrintedWith(WebApplication server, string text)
    {
        var printer = server.Services.GetRequiredService<PrinterListener>();
        // Polls every 200 ms for about 20 seconds at most; returns null when no received job
        // contains the text.
        for (var i = 0; i < 100 && !printer.Jobs.Any(x => x.Contains(text)); i++)
        {
            await Task.Delay(200);
        }
        return printer.Jobs.FirstOrDefault(x => x.Contains(text));
    }

    [Fact]
    public async Task CashOrderWithMalingAndChangeIsSavedPrintedAndUploaded()
    {
        await using var server = await StartCheckout();
        await BusinessDataCache.Cache.SaveConfig(BusinessConsts.MALING_GROUP, BusinessConsts.MALING_ENABLE, "1");
        await BusinessDataCache.Cache.SaveConfig(BusinessConsts.MALING_GROUP, BusinessConsts.MALING_RULE, nameof(MalingEnums.角以下直接去掉));
        try
        {
            // Worked numbers for the three items: receivable 8.9 and maling 0.9 leave 8 to
            // collect, so finishing before any pay fails (Item1 false).
            var order = await NewOrder("1", "4", "6");
            Assert.Equal((8.9m, 0.9m, 8m), (order.ReceivableAmount, order.MalingAmount, OrderBusiness.UnReceivedAmount(order)));
            Assert.False((await orders.FinishOrder(order)).Item1);

            // Pays 8 with 10 tendered, so the saved order shows 8 paid and 2 change, both printed
            // on the ticket.
            orders.AddPay(order, Mode(BusinessConsts.PAYMODE_CODE_CASH), 8m, 10m);
            Assert.True((await orders.FinishOrder(order)).Item1);

            var saved = Assert.Single(await orders.GetOrderByTradeNo(order.TradeNo));
            Assert.Equal((OrderStatus.Finished, 8m, 2m, 0.9m), (saved.OrderStatus, saved.PaidAmount, saved.ChangeAmount, saved.MalingAmount));
            var ticket = await PrintedWith(server, order.TradeNo);
            Assert.Contains("可口可乐", ticket);
            Assert.Contains("抹零：0.9", ticket);
            Assert.Contains("现金 10", ticket);
            Assert.Contains("找零 2", ticket);
            Assert.Contains($"\"tradeNo\": \"{order.TradeNo}\"", await ServerOrders(order.TradeNo));
            Assert.Equal(1, (await orders.GetOrderByTradeNo(order.TradeNo))[0].UploadStatus);
            // 操作日志记下这笔销售
            Assert.Equal(8.9m, Assert.Single(await LogBusiness.Instance.Query<Log>(x => x.TradeNo == order.TradeNo)).Amount);
        }
        finally
        {
            // The maling setting is saved config, so it is switched back off even when an
            // assertion fails.
            await BusinessDataCache.Cache.SaveConfig(BusinessConsts.MALING_GROUP, BusinessConsts.MALING_ENABLE, "0");
        }
    }

    [Fact]
    public async Task MemberCardPaysItsShareOnlyWithThePasswordAndTheBalanceDrops()
    {
        await using var server = await StartCheckout();
        var api = new MemberApi();
        var member = await api.QueryMemberInfo("mobile", "13800000001");
        var order = await NewOrder("1", "1");
        // Passwd 000000 is the wrong one; TotalAmount 400 takes the card from 200 to 196 below, so
        // the amount is given in hundredths.
        var pay = new MemberCardPayEntity { TradeNo = order.TradeNo, MemberId = member.Id, CardNo = "80000001", Passwd = "000000", TotalAmount = 400 };

        var payNo = await orders.GeneratePayNo();
        var wrong = await Assert.ThrowsAsync<MessageException>(() => MemberBusiness.Instance.MemberCardPay(pay, OnLinePayBusTypeEnum.销售, payNo));
        Assert.Equal("会员密码错误", wrong.Message);
        pay.Passwd = "123456";
        var paid = await MemberBusiness.Instance.MemberCardPay(pay, OnLinePayBusTypeEnum.销售, await orders.GeneratePayNo());
        Assert.Equal((200m, 196m), (paid.CardPayResponse.PreAmount, paid.CardPayResponse.AftAmount));
        orders.SetOrderMember(order, member);
        // The card pays 4 of the two colas, and cash covers the remaining 2 with no change.
        orders.AddPay(order, paid.PayMode, paid.PayAmount, paid.PayAmount, p => { p.PayNo = paid.PayNo; p.CardNo = "80000001"; p.VoucherNo = paid.CardPayResponse.VoucherNo; });
        orders.AddPay(order, Mode(BusinessConsts.PAYMODE_CODE_CASH), 2m, 2m);
        Assert.True((await orders.FinishOrder(order)).Item1);

        Assert.Equal(196m, (await api.QueryMemberInfo("mobile", "13800000001")).CardList[0].TotalAmount);
        // Exactly one card pay log of the trade is paid (PayStatus 1), and it is marked Quoted
        // once the finished order holds it.
        var log = Assert.Single(await OnLinePayLogBusiness.Instance.QueryPayLogs(order.TradeNo, BusinessConsts.PAYMODE_CODE_CARD), x => x.PayStatus == 1);
        Assert.Equal(OnlinePayQuoteStatusEnum.Quoted, log.QuoteStatus);
        // A consume of 50000 hundredths is more than the 196 left on the card and is refused.
        var short_ = await Assert.ThrowsAsync<MessageException>(() => api.MemberConsume(new MemberCardPayEntity { TradeNo = "T2", CardNo = "80000001", Passwd = "123456", TotalAmount = 50000 }, true));
        Assert.StartsWith("卡余额不足", short_.Message);
    }

    [Fact]
    public async Task BarcodePayIsPaidInTheLedgerAndAPaymentWaitingForThePayerIsSettledByQuery()
    {
        await using var server = await StartCheckout();
        var order = await NewOrder("7");
        var code = "134567890123456789";
        var wechat = BusinessDataCache.Cache.GetPayModeByAuthCode(code);
        Assert.Equal(BusinessConsts.PAYMODE_CODE_WEIXIN, wechat.No);

        var paid = await OnLinePayLogBusiness.Instance.BarcodePay(OnLinePayBusTypeEnum.销售, order.TradeNo, await orders.GeneratePayNo(), wechat, order.ReceivableAmount, code);
        Assert.True(paid.BusinessSuccessful);
        Assert.False(string.IsNullOrEmpty(paid.ThirdPayNo));

        // 超过免密额度：顾客输入密码前支付中，查询到支付成功
        var password = VelviNixApi.PasswordSeconds;
        // PasswordSeconds is static and shared by every caller, so it is shortened to 1 second
        // here and restored in finally; the 1200 ms wait passes it, and the query then finds the
        // waiting payment paid.
        VelviNixApi.PasswordSeconds = TimeSpan.FromSeconds(1);
        try
        {
            // 1200 is large enough to wait for the payer's password, so the result asks for a
            // query and is not yet successful.
            var waiting = await OnLinePayLogBusiness.Instance.BarcodePay(OnLinePayBusTypeEnum.销售, "T-big", await orders.GeneratePayNo(), wechat, 1200m, code);
            Assert.True(waiting.IsNeedQuery);
            Assert.False(waiting.BusinessSuccessful);
            await Task.Delay(1200);
            var settled = await OnLinePayLogBusiness.Instance.QueryBarcodePay(waiting.OnlinePayLogId);
            Assert.True(settled.BusinessSuccessful);
            Assert.Equal(1, (await OnLinePayLogBusiness.Instance.QueryPayLogs("T-big")).Single().PayStatus);
        }
        finally
        {
            VelviNixApi.PasswordSeconds = password;
        }
        var unknown = await Assert.ThrowsAsync<MessageException>(() => OnLinePayLogBusiness.Instance.QueryBarcodePay("no-such-log"));
        Assert.Equal("支付流水不存在", unknown.Message);
    }

    [Fact]
    public async Task CouponIsChargedOffOnlyOnceAndAGiftCardPaysPartOfAnOrder()
    {
        await using var server = await StartCheckout();
        var api = new MemberApi();
        var order = await NewOrder("4", "6");
        // The single seeded coupon pays its face value; finishing the order charges it off, after
        // which the list is empty and a second charge-off throws.
        var coupon = Assert.Single((await api.ElecCouponList("", "C100002", 1, 1, 10)).list);
        orders.AddPay(order, Mode(BusinessConsts.PAYMODE_CODE_COUPON), coupon.FaceAmount, coupon.FaceAmount, p => { p.CouponNo = coupon.CouponNo; p.FaceAmount = coupon.FaceAmount; });
        // Consuming 50 from a gift card holding 100 leaves 99.5, so the amount is in hundredths;
        // after the coupon and the 0.5 from the card, 0.4 remains, paid in cash with 1 tendered.
        var gift = await api.GiftCardConsume(order.TradeNo, "G0000003", true, "", 50);
        Assert.Equal((100m, 99.5m), (gift.PreAmount, gift.AftAmount));
        orders.AddPay(order, Mode(BusinessConsts.PAYMODE_CODE_GIFTCARD), gift.TotalAmount, gift.TotalAmount, p => { p.CardNo = gift.CardNo; p.CardAftAmount = gift.AftAmount; });
        Assert.Equal(0.4m, OrderBusiness.UnReceivedAmount(order));
        orders.AddPay(order, Mode(BusinessConsts.PAYMODE_CODE_CASH), 0.4m, 1m);
        Assert.True((await orders.FinishOrder(order)).Item1);

        Assert.Empty((await api.ElecCouponList("", "C100002", 1, 1, 10)).list);
        await Assert.ThrowsAsync<MessageException>(() => api.ElecCouponChargeOff("o2", "t2", "", "", [new ElecCouponCheckDetail { CouponNo = "C100002" }]));
        var notActive = await Assert.ThrowsAsync<MessageException>(() => api.GiftCardConsume("t3", "G0000001", true, "", 100));
        Assert.Equal("礼品卡未激活", notActive.Message);
    }

    [Fact]
    public async Task RefundOfOneItemGoesBackToEachPayByItsShareAndIsUploaded()
    {
        await using var server = await StartCheckout();
        var api = new MemberApi();
        var member = await api.QueryMemberInfo("mobile", "13800000001");
        var order = await NewOrder("1", "6");
        var card = await MemberBusiness.Instance.MemberCardPay(new MemberCardPayEntity { TradeNo = order.TradeNo, MemberId = member.Id, CardNo = "80000001", Passwd = "123456", TotalAmount = 200 },
            OnLinePayBusTypeEnum.销售, await orders.GeneratePayNo());
        orders.SetOrderMember(order, member);
        // The order of 5 (cola 3, the other item 2) is paid 2 by card and 3 in cash with 5
        // tendered.
        orders.AddPay(order, card.PayMode, 2m, 2m, p => { p.PayNo = card.PayNo; p.CardNo = "80000001"; });
        orders.AddPay(order, Mode(BusinessConsts.PAYMODE_CODE_CASH), 3m, 5m);
        Assert.True((await orders.FinishOrder(order)).Item1);
        // 退货在收银员打出小票之后（同一台打印机同时两张小票会互相断开）
        Assert.NotNull(await PrintedWith(server, order.TradeNo));

        var org = await orders.BuilderOrderObject(order.Id);
        var cola = org.Items.Single(x => x.ProductId == "1");
        // Refunding one cola (3) goes back by each pay's share of 5: card 2/5 × 3 = 1.2 and cash
        // 3/5 × 3 = 1.8, and the card balance becomes 200 − 2 + 1.2 = 199.2.
        var refunded = await orders.RefundOrder(org, new Dictionary<string, decimal> { [cola.Id] = 1m }, "质量问题");
        Assert.True(refunded.Item1);
        var refund = refunded.Item3;
        Assert.Equal((OrderStatus.Refund, CashierAction.Refund, order.TradeNo, -3m), (refund.OrderStatus, refund.CashierAction, refund.OrgTradeNo, refund.ReceivableAmount));
        Assert.Equal([("02", -1.2m), ("01", -1.8m)], refund.Pays.Select(x => (x.No, x.PaidAmount)));
        Assert.Equal(199.2m, (await api.QueryMemberInfo("mobile", "13800000001")).CardList[0].TotalAmount);
        Assert.Equal(1m, (await orders.BuilderOrderObject(order.Id)).Items.Single(x => x.ProductId == "1").RefundQuantity);
        // The cola's RefundQuantity already stands at 1, and refunding the same item again is
        // refused.
        await Assert.ThrowsAsync<MessageException>(() => orders.RefundOrder(org, new Dictionary<string, decimal> { [cola.Id] = 1m }, "质量问题"));

        Assert.NotNull(await PrintedWith(server, refund.TradeNo));
        Assert.Contains($"\"orgTradeNo\": \"{order.TradeNo}\"", await ServerOrders(refund.TradeNo));
    }
}
