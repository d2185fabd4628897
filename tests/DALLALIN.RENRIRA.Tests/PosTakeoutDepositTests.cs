using System.Net;
using System.Net.Sockets;
using System.Text;
using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Tasks;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.EventsManager;
using Microsoft.AspNetCore.Builder;
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json.Linq;
using StandIn.Server;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The POS deposit (寄存) and mall takeout jobs through the 006 business code against the server stand-in and its MQTT
/// broker on loopback: a deposit is saved, uploaded, found by mobile and taken back in parts; a new takeout order pushed
/// by the server is received by MqttJob into a local order and its ticket; dispatch and pickup by receipt code; reject.
/// </summary>
[Collection("api")]
public class PosTakeoutDepositTests : IAsyncLifetime
{
    /// <summary>
    /// MqttJob reads the broker's address once per process.
    /// </summary>
    private static readonly int MqttPort = TestPlatform.MqttPort;

    /// <summary>
    /// The server stand-in with its broker, the terminal registered, the cashier logged in with the store's data and a shift.
    /// </summary>
    private static async Task<WebApplication> StartPosAsync()
    {
        // Evaluated only so the DataDir getter runs before anything below uses that directory; the
        // value itself is discarded.
        _ = TestPlatform.DataDir;
        // The host and port go into the environment before any job runs, because MqttJob reads the
        // broker address only once per process, so values set later would be ignored.
        Environment.SetEnvironmentVariable("POS_MQTT_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("POS_MQTT_PORT", MqttPort.ToString());
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"), MqttPort);
        // Runs the Android application's start in the test process with a zero JNI handle, ahead
        // of the table creation and cache load that follow.
        new DALLALIN.RENRIRA.AndroidClient.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await new InitBusiness().CreateTables();
        // Tables are created before the cache is loaded; the progress callback is deliberately a
        // no-op.
        await BusinessDataCache.LoadCache(_ => { });
        var authc = await new CommonApi().Register("1001", "001", BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
        // The registration answer is copied into an Authc and saved, then the cached Authc is
        // refreshed from storage.
        await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
        await BusinessDataCache.Cache.UpdateCache<Authc>();
        // Item3 of the login result becomes the current worker; the deposit test reads its Id.
        BusinessConsts.Worker = (await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" })).Item3;
        await new DownloadDataBusiness(true).StartDownload();
        // Built after the download; DisposeAsync later closes this shift if it is still at Status
        // 0.
        await new OverShiftBusiness().BuilderShiftLog();
        BusinessConsts.Online = true;
        return server;
    }

    /// <summary>
    /// Nothing is prepared per test here, since every test calls StartPosAsync itself.
    /// </summary>
    public Task InitializeAsync() => Task.CompletedTask;

    /// <summary>
    /// The shift the test's orders were booked to is closed, so that a later test opens a shift of its own.
    /// </summary>
    public async Task DisposeAsync()
    {
        // A null shift, or one whose Status is not 0, is left as it is.
        if (BusinessConsts.Shift is { Status: 0 } shift)
        {
            shift.Status = 1;
            await OrderBusiness.Instance.Update(shift);
        }
    }

    [Fact]
    public async Task DepositIsUploadedFoundByMobileAndTakenBackInParts()
    {
        await using var server = await StartPosAsync();
        // The sale the goods were bought in, already uploaded.
        var sale = new OrderObject { Id = SnowFlakeUtil.GetIdStr(), TradeNo = "T" + SnowFlakeUtil.GetIdStr(), TenantId = "1001", UploadStatus = 1 };
        await OrderBusiness.Instance.Insert(sale);
        // The deposit number is derived from the sale's snowflake id, so each run gets a new one
        // and the OrderNo lookups below match only this deposit.
        var depositNo = "JC" + sale.Id;
        await new DepositOrderUpload().Save(new DepositOrder
        {
            Id = SnowFlakeUtil.GetIdStr(), OrderId = sale.Id, TradeNo = sale.TradeNo, OrderNo = depositNo, Mobile = "13900000009",
            StoreId = BusinessConsts.StoreId, WorkerId = BusinessConsts.Worker.Id, SetDate = DateTimeUtil.GetNowFormat(),
            Items =
            [
                new DepositOrderItem { ProductName = "可口可乐 330ml", SpecId = "101", Quantity = 2, DepositQuantity = 2 },
                new DepositOrderItem { ProductName = "乐事薯片", SpecId = "201", Quantity = 1, DepositQuantity = 1 },
                // The same product on a second line of the sale.
                new DepositOrderItem { ProductName = "可口可乐 330ml", SpecId = "101", Quantity = 1, DepositQuantity = 1 },
            ],
        });

        // Uploads the saved deposit; the local row's UploadStatus reading 1 afterwards shows the
        // upload went through.
        await new DepositOrderUpload().Execute();
        var local = await OrderBusiness.Instance.Get<DepositOrder>(x => x.OrderNo == depositNo);
        Assert.Equal(1, local.UploadStatus);

        var api = new DepositOrderApi();
        // Searched by mobile, page 1 of size 15; Assert.Single with the predicate requires exactly
        // one returned row with this deposit number.
        var found = Assert.Single((await api.DepositOrderList(null, null, "13900000009", null, null, 1, 15)).ListData, x => x.OrderNo == depositNo);
        // Builds a take-back request from a copy of the found deposit with one item per spec; only
        // the chosen spec carries a quantity, and the zero item loses its SpecId. Example:
        // Pick("101", 2) gives items (101, 2) and (null, 0).
        DepositOrder Pick(string specId, decimal quantity)
        {
            var pick = found.CopyFrom<DepositOrder, DepositOrder>();
            pick.Items = [new DepositOrderItem { SpecId = "101", Quantity = specId == "101" ? quantity : 0 }, new DepositOrderItem { SpecId = "201", Quantity = specId == "201" ? quantity : 0 }];
            pick.Items.ForEach(x => x.SpecId = x.Quantity > 0 ? x.SpecId : null);
            return pick;
        }

        await api.DepositOrderReceive(Pick("101", 2));
        var items = await api.DepositOrderInfo(depositNo, null, null, null, null, 1, 100);
        // Rows come back in line order as (taken, still held): taking 2 of spec 101 empties the
        // first line (2 to 0) and leaves the third line's 1 untouched.
        Assert.Equal([(2m, 0m), (0m, 1m), (0m, 1m)], items.Select(x => (x.ReceiveQuantity, x.Quantity)));
        // The next take-back of that product comes from its line that still holds goods.
        await api.DepositOrderReceive(Pick("101", 1));
        items = await api.DepositOrderInfo(depositNo, null, null, null, null, 1, 100);
        // After the second take-back the third line reads 1 taken, 0 held, so spec 101 has nothing
        // left on any line.
        Assert.Equal([(2m, 0m), (0m, 1m), (1m, 0m)], items.Select(x => (x.ReceiveQuantity, x.Quantity)));

        // A third take-back of spec 101 asks for 1 where 0 remain, so the server refuses it with a
        // message about the remaining quantity.
        var over = await Assert.ThrowsAsync<MessageException>(() => api.DepositOrderReceive(Pick("101", 1)));
        Assert.Contains("超过剩余数量", over.Message);

        await api.DepositOrderReceive(Pick("201", 1));
        items = await api.DepositOrderInfo(depositNo, null, null, null, null, 1, 100);
        // Taking the single item of spec 201 leaves every line at zero held.
        Assert.All(items, x => Assert.Equal(0m, x.Quantity));
    }

    [Fact]
    public async Task PushedTakeoutOrderIsReceivedByMqttJobIntoALocalOrderAndItsTicket()
    {
        await using var server = await StartPosAsync();
        // .NET does not provide code-page encodings by default; registering the provider makes
        // them available to the ticket printing and to PrinterListener.ToText.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // A network printer on loopback, whose connection the listener below accepts.
        await BusinessDataCache.Cache.InsertOrReplace(new PrinterItem
        {
            Id = "net-printer", Name = "前台", Port = "网口", PortOrDriver = 0, IpAddress = "127.0.0.1",
            DynamicLibrary = "通用打印模式", PageWidth = 80, CutType = "切纸", BeepType = "不蜂鸣",
            InitCommand = "27,64", NormalCommand = "27,33,0", DoubleHeightCommand = "27,33,16",
            DoubleWidthCommand = "27,33,32", DoubleWidthHeightCommand = "27,33,48", CutPageCommand = "29,86,66,0",
            CashboxCommand = "27,112,0,48,192", AlignLeftCommand = "27,97,48", AlignCenterCommand = "27,97,49",
            AlignRightCommand = "27,97,50", BeepCommand = "27,66", FeedBackCommand = "27,101,n"
        });
        // Binds the takeout ticket to that printer with one copy, then refreshes the cached
        // tickets so the print lookup sees the new row.
        await BusinessDataCache.Cache.InsertOrReplace(new PrinterTicket { Id = "ticket-takeout", PrintTicket = "TakeoutOrder", PrinterId = "net-printer", Copies = 1 });
        await BusinessDataCache.Cache.UpdateCache<PrinterTicket>();
        // 自动接单
        await BusinessDataCache.Cache.SaveConfig("weidian", "weidian_confirm_auto", "1");
        // TrySetResult lets the handler fire more than once without throwing; only the first
        // notice is kept.
        var notified = new TaskCompletionSource<MsgNotifyVModel>();
        MsgEventProvider.AsyncEventHandler<MsgEventArgs> onNotify = (_, e) =>
        {
            notified.TrySetResult(e.Data as MsgNotifyVModel);
            return Task.CompletedTask;
        };
        // Subscribed before the job starts, so a notice raised as soon as the order arrives is not
        // missed.
        MsgEvent.Receive(BusinessConsts.MSG_NOTIFY, onNotify, this);
        // Started before anything can print, so the printer's connection is accepted rather than
        // refused.
        var listener = new TcpListener(IPAddress.Loopback, 9100);
        listener.Start();
        try
        {
            // Reads a single connection to its end; CopyToAsync returns only when the printing
            // side closes the stream.
            var printed = Task.Run(async () =>
            {
                using var client = await listener.AcceptTcpClientAsync();
                using var bytes = new MemoryStream();
                await client.GetStream().CopyToAsync(bytes);
                return PrinterListener.ToText(bytes.ToArray());
            });
            // Started before the push below, so the pushed order has a receiver.
            await new MqttJob().Execute();

            using var http = new HttpClient();
            var pushed = JObject.Parse(await (await http.PostAsync($"http://127.0.0.1:{TestPlatform.ApiPort}/admin/pos/takeout", null)).Content.ReadAsStringAsync());
            var tradeNo = pushed.Value<string>("tradeNo");

            // Waits at most 20 seconds, so a missing notice fails with a timeout instead of
            // hanging the run.
            var notice = await notified.Task.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Equal(MsgNotifyType.Success, notice.NotifyType);
            var order = Assert.Single(await OrderBusiness.Instance.GetOrderByTradeNo(tradeNo));
            Assert.Equal(13.5m, order.PaidAmount);
            Assert.Equal(OrderSource.Wecaht, order.OrderSource);
            // Automatic accepting shows up on the server as the order's Received status.
            var onServer = (await new TakeoutApi().TakeoutOrder(pushed.Value<string>("id"))).ListData[0];
            Assert.Equal(TakeoutOrderStatus.Received, onServer.OrderStatus);
            var ticket = await printed.WaitAsync(TimeSpan.FromSeconds(20));
            // The regex allows any text, newlines included, between the title, the trade number
            // and the item line, and accepts the quantity as 1 or 1.0 followed by whitespace.
            Assert.Matches($@"微店结账单[\s\S]*票号：{tradeNo}[\s\S]*乐事薯片\(原味 70g\)\s+1(\.0)?\s", ticket);
        }
        finally
        {
            // Cleanup runs whether the test passed or not: it frees the port, removes the handler
            // and turns automatic accepting off again.
            listener.Stop();
            MsgEvent.RemoveListener(BusinessConsts.MSG_NOTIFY, onNotify, this);
            await BusinessDataCache.Cache.SaveConfig("weidian", "weidian_confirm_auto", "0");
        }
    }

    [Fact]
    public async Task DispatchNeedsAnExpressNumberAndTheReceiptCodeFinishesTheOrder()
    {
        await using var server = await StartPosAsync();
        var api = new TakeoutApi();
        await api.TakeoutOrderReceive("9003");
        // An empty express number with no courier chosen is refused before the valid dispatch
        // below.
        var refused = await Assert.ThrowsAsync<MessageException>(() => api.TakeoutOrderDispatch("9003", "快递配送", "", null, null));
        Assert.Equal("请填写快递单号或选择配送员", refused.Message);
        await api.TakeoutOrderDispatch("9003", "快递配送", "SF1234567890", null, null);
        // The status after dispatch is compared as the raw value 4.
        Assert.Equal(4, (int)(await api.TakeoutOrder("9003")).ListData[0].OrderStatus);
        var wrong = await Assert.ThrowsAsync<MessageException>(() => api.TakeoutOrderReceiptBySelf("9003", null, "000000"));
        Assert.Equal("提货码错误", wrong.Message);
        await api.TakeoutOrderReceiptBySelf("9003", null, "246801");
        Assert.Equal(TakeoutOrderStatus.Finished, (await api.TakeoutOrder("9003")).ListData[0].OrderStatus);

        // 拼团：提货码核销后转为本地订单
        await Assert.ThrowsAsync<MessageException>(() => api.GroupbyOrderReceiptBySelf("9101", null, "000000"));
        // The group-buy order is looked up by trade number among the unhandled ones; exactly one
        // is expected.
        var groupby = Assert.Single((await api.UnDealGroupByOrderList("PT202501010001", 1, 20)).ListData);
        await api.GroupbyOrderReceiptBySelf(groupby.Id, null, "246810");
        Assert.Empty((await api.UnDealGroupByOrderList("PT202501010001", 1, 20)).ListData);
        // Item3 of the conversion is the local order passed to GroupbyOrderFinished, whose Item1
        // reports the result.
        var converted = await TakeoutOrderBusiness.ConvertToOrder(groupby);
        Assert.True((await new TakeoutOrderBusiness().GroupbyOrderFinished(converted.Item3, groupby)).Item1);
        // The converted order is stored under the group-buy trade number, with source GroupBy and
        // the paid amount carried over.
        var order = Assert.Single(await OrderBusiness.Instance.GetOrderByTradeNo("PT202501010001"));
        Assert.Equal(OrderSource.GroupBy, order.OrderSource);
        Assert.Equal(15m, order.PaidAmount);
    }

    [Fact]
    public async Task RejectNeedsAReasonAndTakesTheOrderOffTheTodoList()
    {
        await using var server = await StartPosAsync();
        var api = new TakeoutApi();
        // A reason of only a space is refused just like an empty one.
        var refused = await Assert.ThrowsAsync<MessageException>(() => api.TakeoutOrderReject("9002", " "));
        Assert.Equal("请填写拒单原因", refused.Message);

        await api.TakeoutOrderReject("9002", "门店休息中");
        // Rejecting removes order 9002 from the unhandled list and records the reason as its
        // RefundCause.
        Assert.DoesNotContain((await api.UnDealTakeoutOrderList(null, 1, 20, null, null)).ListData, x => x.Id == "9002");
        var order = (await api.TakeoutOrder("9002")).ListData[0];
        Assert.Equal(TakeoutOrderStatus.Rejected, order.OrderStatus);
        Assert.Equal("门店休息中", order.RefundCause);
        // Once rejected, the order can no longer be accepted.
        await Assert.ThrowsAsync<MessageException>(() => api.TakeoutOrderReceive("9002"));
    }
}
