using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Tasks;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using SQLite;
using StandIn.Server;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The POS shell against the server stand-in: shift over after a sale, unlocking the till, the store notices and
/// the new version's download.
/// </summary>
[Collection("api")]
public class PosShellTests
{
    /// <summary>
    /// The app started, its device bound and worker 1001 logged in, as after the login page.
    /// </summary>
    internal static async Task<WebApplication> StartAndLogIn(string printerAddress = null)
    {
        // StartAndLogIn is internal, so other classes in this assembly can call it too.
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"), 0, printerAddress);
        new DALLALIN.RENRIRA.AndroidClient.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await new InitBusiness().CreateTables();
        await BusinessDataCache.LoadCache(_ => { });
        var authc = await new CommonApi().Register("1001", "001", BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
        await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
        await BusinessDataCache.Cache.UpdateCache<Authc>();
        BusinessConsts.Worker = (await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" })).Item3;
        return server;
    }

    [Fact]
    public async Task ShiftOverTotalsTheShiftsSaleAndTheServerReceivesTheTicket()
    {
        var printerAddress = $"127.0.{Random.Shared.Next(1, 250)}.{Random.Shared.Next(2, 250)}";
        await using var server = await StartAndLogIn(printerAddress);
        await new DownloadDataBusiness(true).StartDownload();
        await new OverShiftBusiness().BuilderShiftLog();
        // The shift that BuilderShiftLog leaves in BusinessConsts.Shift is the one the rows below
        // are tied to.
        var shift = BusinessConsts.Shift;
        // One finished cash sale of the shift, as checkout saves it.
        var db = new SQLiteAsyncConnection(BaseBusiness.DbPath);
        // The order, its two lines and its pay are inserted directly, so the shift totals come
        // only from these rows: 2 at 3 plus 1 at 7.5 is 13.5.
        var order = new OrderObject { Id = Guid.NewGuid().ToString("N"), OrderStatus = OrderStatus.Finish, OrderSource = OrderSource.Pos, ShiftId = shift.Id, Amount = 13.5m, ReceivableAmount = 13.5m, FinishDate = "2026-01-05 10:00:00" };
        await db.InsertAsync(order);
        await db.InsertAsync(new OrderItem { Id = order.Id + "-1", OrderId = order.Id, ProductId = "1", ProductName = "可乐", Quantity = 2, Price = 3m, TotalReceivableAmonut = 6m });
        await db.InsertAsync(new OrderItem { Id = order.Id + "-2", OrderId = order.Id, ProductId = "2", ProductName = "薯片", Quantity = 1, Price = 7.5m, TotalReceivableAmonut = 7.5m });
        await db.InsertAsync(new OrderPay { Id = order.Id + "-p", OrderId = order.Id, ShiftId = shift.Id, No = "01", Name = "现金", Amount = 13.5m, PaidAmount = 13.5m });

        var business = new OverShiftBusiness();
        var data = await business.GetShiftOverData();
        // One cash pay row, for one order, worth 13.5.
        var cash = Assert.Single(data.ShiftPays);
        Assert.Equal(("01", 1m, 13.5m), (cash.PayModeNo, cash.Quantity, cash.Amount));
        Assert.Equal(13.5m, business.CashDetail.TotalCash);

        // OverShift closes the shift and returns the handover ticket.
        var ticket = await business.OverShift("正常交班", 0);
        Assert.Equal(13.5m, ticket.ShiftAmount);
        // The handover reloads on the same business, and the sale's pay is listed once.
        Assert.Equal(13.5m, Assert.Single(ticket.SalePays).Amount);
        Assert.Equal("2026-01-05 10:00:00", ticket.FirstDealTime);
        // The sale-style and product sums are read from SQL into value tuples.
        Assert.Equal(1, ticket.SaleStylePays.Single(o => (string)o["saleType"] == "商品销售")["quantity"]);
        // The product quantities add up to 2 + 1 = 3.
        Assert.Equal(3m, ticket.SaleProductPays.Sum(o => (decimal)o["quantity"]));
        // The stored shift log now has status 1.
        Assert.Equal(1, (await db.GetAsync<ShiftLog>(shift.Id)).Status);
        // A second handover on a new business instance is expected to throw.
        await Assert.ThrowsAsync<Exception>(() => new OverShiftBusiness().OverShift("", 0));

        // The shift ticket prints through the general template the POS ships.
        await db.InsertOrReplaceAsync(new PrinterItem { Id = "shift-printer", Name = "前台", Port = "网口", IpAddress = printerAddress, DynamicLibrary = "通用打印模式", PageWidth = 58, BeepType = "不蜂鸣", InitCommand = "27,64", NormalCommand = "27,33,0", DoubleHeightCommand = "27,33,16", CutPageCommand = "29,86,66,0" });
        await db.InsertOrReplaceAsync(new PrinterTicket { Id = "shift-ticket", PrintTicket = nameof(PrintTicketEnum.ShiftOver), PrinterId = "shift-printer", Copies = 1 });
        await BusinessDataCache.Cache.UpdateCache<PrinterTicket>();
        await PrintHelper.PrintShiftTicket("交班单", ticket);
        var printer = server.Services.GetRequiredService<PrinterListener>();
        // Polls up to 100 times at 200 ms for the first job to reach the listener.
        for (var i = 0; i < 100 && printer.Jobs.Count == 0; i++)
        {
            await Task.Delay(200);
        }
        // The pattern needs the title first and accepts 13.5 or 13.50 both on the cash line and on
        // the cash to hand in.
        Assert.Matches(@"交班单[\s\S]*现金\s+1\s+13\.50?\s[\s\S]*应上交现金：13\.50?\s", Assert.Single(printer.Jobs));

        // The upload marks the stored ticket as uploaded and records the id the server gave it.
        await new LowerLevelUploadJob().DoUploadShiftOver(ticket);
        var uploaded = await db.GetAsync<ShiftOverTicket>(ticket.Id);
        Assert.Equal(1, uploaded.UploadStatus);
        Assert.False(string.IsNullOrEmpty(uploaded.ServerId));
    }

    [Fact]
    public async Task TillUnlocksOnlyWithTheLockedWorkersOwnPasswordAndTheWorkerLogsOut()
    {
        await using var server = await StartAndLogIn();
        // 654321 is worker 2001's password.
        var refused = await new CommonApi().Login(new { WorkerNo = BusinessConsts.Worker.No, Password = "654321" });
        Assert.Equal("工号或密码错误", refused.Item2);
        // The locked worker's own password logs in with code 0.
        var unlocked = await new CommonApi().Login(new { WorkerNo = BusinessConsts.Worker.No, Password = "123456" });
        Assert.Equal(0, unlocked.Item1);

        // ServerLogout waits for the request; a logout the server refuses (it has no login for it) is
        // logged, so the worker still logs out.
        await new CommonApi().ServerLogout();
        // Setting a login id the server has no record of makes this second call the refused case,
        // and the test passes as long as no exception escapes.
        BusinessConsts.Worker.LoginLogId = "none";
        await new CommonApi().ServerLogout();
    }

    [Fact]
    public async Task NoticeIsReadAnotherDeletedAndADeletedOneCannotBeChanged()
    {
        await using var server = await StartAndLogIn();
        var api = new NoticeApi();
        var unread = (await api.StoreNoticeList(0)).ListData;
        // The unread list (status 0) holds both notices, n2 before n1.
        Assert.Equal(["n2", "n1"], unread.Select(o => o.RecipientId));

        // Reading n1 takes it off the unread list.
        Assert.Equal(0, (await api.StoreNoticeRead(["n1"])).Item1);
        Assert.Equal("n2", Assert.Single((await api.StoreNoticeList(0)).ListData).RecipientId);
        Assert.Equal(0, (await api.StoreNoticeDelete(["n2"])).Item1);
        // After n2 is deleted, the full list (-1) holds only n1, which now has status 1.
        var all = Assert.Single((await api.StoreNoticeList(-1)).ListData);
        Assert.Equal(("n1", 1), (all.RecipientId, all.NoticeStatus));
        // Reading the deleted n2 returns a non-zero code.
        Assert.NotEqual(0, (await api.StoreNoticeRead(["n2"])).Item1);
    }

    [Fact]
    public async Task NewerVersionDownloadsAndAPackageThatFailsItsCheckIsRefused()
    {
        await using var server = await StartAndLogIn();
        var version = await new CommonApi().GetVersionObject();
        Assert.True(version.hasNew);
        Assert.Equal("1.1.0", version.versionNum);

        var progress = new List<long>();
        // Progress is reported as a percentage, read * 100 / total, which reaches 100 once the
        // whole length has arrived.
        var apk = await UpgradeService.DownloadAsync(version, (read, total) => { progress.Add(read * 100 / total); return Task.CompletedTask; });
        // The saved file's size equals the length the version object gives.
        Assert.Equal(version.length, new FileInfo(apk).Length);
        Assert.Equal(100, progress.Last());

        // With the checksum replaced, the same package fails its check: the download throws and no
        // file is left at the path the first download returned.
        version.checkNum = new string('0', 32);
        await Assert.ThrowsAsync<MessageException>(() => UpgradeService.DownloadAsync(version, (_, _) => Task.CompletedTask));
        Assert.False(File.Exists(apk));
    }
}
