using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Template;
using DALLALIN.RENRIRA.AndroidCommon;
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
/// The POS settings against the server stand-in: settings read back by the code they steer (sale ticket, maling,
/// hot-selling products), the settings backup and restore, the password change and the log upload.
/// </summary>
[Collection("api")]
public class PosSettingTests
{
    private static readonly string ServerDir = Path.Combine(TestPlatform.DataDir, "server");

    /// <summary>
    /// The app started, its device bound, the store's data downloaded and worker 1001 logged in with its shift open.
    /// </summary>
    private static async Task<WebApplication> StartAndLogIn(string printerAddress = null)
    {
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", ServerDir, Path.Combine(AppContext.BaseDirectory, "seed.json"), 0, printerAddress);
        new DALLALIN.RENRIRA.AndroidClient.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await new InitBusiness().CreateTables();
        await BusinessDataCache.LoadCache(_ => { });
        var authc = await new CommonApi().Register("1001", "001", BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
        await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
        await BusinessDataCache.Cache.UpdateCache<Authc>();
        BusinessConsts.Worker = (await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" })).Item3;
        await new DownloadDataBusiness(true).StartDownload();
        await ProductBusiness.Instance.CacheProductExtSilent();
        return server;
    }

    /// <summary>
    /// Saves one setting as the settings pages do.
    /// </summary>
    private static Task<bool> Save(string group, string key, string value) => SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(group, key, value));

    [Fact]
    public async Task SaleTicketPrintsByTheStoresTemplateAndAHiddenLineIsLeftOut()
    {
        // The network printer stand-in on a loopback address of its own (NetPrinter always uses port 9100).
        var printerAddress = $"127.0.{Random.Shared.Next(1, 250)}.{Random.Shared.Next(2, 250)}";
        await using var server = await StartAndLogIn(printerAddress);
        await new OverShiftBusiness().BuilderShiftLog();
        var db = new SQLiteAsyncConnection(BaseBusiness.DbPath);
        await db.InsertOrReplaceAsync(new PrinterItem
        {
            Id = "net-printer", Name = "前台", Port = "网口", PortOrDriver = 0, IpAddress = printerAddress, DynamicLibrary = "通用打印模式", PageWidth = 80,
            CutType = "切纸", BeepType = "不蜂鸣", InitCommand = "27,64", NormalCommand = "27,33,0", DoubleHeightCommand = "27,33,16", DoubleWidthCommand = "27,33,32",
            DoubleWidthHeightCommand = "27,33,48", CutPageCommand = "29,86,66,0", CashboxCommand = "27,112,0,48,192", AlignLeftCommand = "27,97,48",
            AlignCenterCommand = "27,97,49", AlignRightCommand = "27,97,50", BeepCommand = "27,66", FeedBackCommand = "27,101,n"
        });
        // Clearing every ticket binding leaves the sale ticket bound to this printer alone.
        await db.ExecuteAsync("DELETE FROM pos_printer_ticket");
        await db.InsertOrReplaceAsync(new PrinterTicket { Id = "ticket-sell", PrintTicket = "Sell", PrinterId = "net-printer", Copies = 1 });
        // Both tables were changed behind the cache, so each one is reloaded.
        await BusinessDataCache.Cache.UpdateCache<PrinterItem>();
        await BusinessDataCache.Cache.UpdateCache<PrinterTicket>();
        var printer = server.Services.GetRequiredService<PrinterListener>();
        var product = ProductBusiness.Instance.GetCanSaleProduct().First(o => o.Id == "1");
        // The order exists only in memory: 2 units at 3 give 6.
        var order = new OrderObject
        {
            Id = "ticket-order", TradeNo = "T0001", OrderNo = "0001", Amount = 6m, ReceivableAmount = 6m, TotalQuantity = 2,
            Items = [new OrderItem { Id = "ticket-item", ProductId = "1", ProductName = product.Name, ProductExt = product, Quantity = 2, SalePrice = 3m, Price = 3m, TotalReceivableAmonut = 6m }],
            Pays = [new OrderPay { Id = "ticket-pay", No = "01", Name = "现金", InputAmount = 6m, Amount = 6m, PaidAmount = 6m }],
        };
        // The store's template as the sale ticket page saves it: the product lines in the fifth area, the order's lines above.
        async Task<string> Print(bool flow)
        {
            PrintItemTemplate Item(PrintItemNameEnums code, string title = null) => new() { ItemCode = code, Title = title, Width = 42, NewLine = true, CutType = PrintItemCutType.ChangeLine };
            var template = new CheckoutPrintTemplate();
            // Six areas are created, and only index 4 loops over Products.
            template.PrintAreas.AddRange(Enumerable.Range(0, 6).Select(i => new PrintArea { SortIndex = i, LoopDataSourceProperty = i == 4 ? "Products" : "" }));
            template.PrintAreas[0].Items.Add(Item(PrintItemNameEnums.StoreName));
            if (flow) template.PrintAreas[1].Items.Add(Item(PrintItemNameEnums.Flow, "流水号"));
            template.PrintAreas[1].Items.Add(Item(PrintItemNameEnums.Cashier, "收银员"));
            template.PrintAreas[4].Items.Add(Item(PrintItemNameEnums.ProductName));
            template.PrintAreas[5].Items.Add(Item(PrintItemNameEnums.ReceivableAmount, "应收金额"));
            // The key joins the ticket type, the tenant and width 80, the printer's PageWidth.
            var key = $"Print_{PrintTicketEnum.Sell.ToStr()}_{BusinessConsts.TenantId}_80";
            Assert.True(await Save(BusinessConsts.PrintTemplate.GroupPrintTemplate, key, JsonUtils.Serialize(new SalesOrderTemplate { Cashier = true, Template = template })));

            // The job count before printing marks where this print's output starts.
            var printed = printer.Jobs.Count;
            await PrintHelper.PrintCheckoutTicket(PrintTicketEnum.Sell, order);
            // Polls up to 100 times at 200 ms, about 20 seconds, for a new job; Single then
            // demands exactly one.
            for (var i = 0; i < 100 && printer.Jobs.Count == printed; i++)
            {
                await Task.Delay(200);
            }
            return printer.Jobs.Skip(printed).Single();
        }

        var full = await Print(true);
        foreach (var text in new[] { "演示门店", "流水号：0001", "收银员：王收银", "可口可乐 330ml", "应收金额：6" })
        {
            Assert.Contains(text, full);
        }
        // The second print drops only the flow item. The cashier line must still appear, which
        // shows the omission applies per item.
        var hidden = await Print(false);
        Assert.DoesNotContain("流水号", hidden);
        Assert.Contains("收银员：王收银", hidden);
    }

    [Fact]
    public async Task MalingRuleSavedOnItsPageRoundsTheCheckoutAndStopsWhenDisabled()
    {
        await using var server = await StartAndLogIn();
        await Save(BusinessConsts.MALING_GROUP, BusinessConsts.MALING_ENABLE, "1");
        // The rule the code rounds to one decimal by: 12.36 is paid as 12.40.
        await Save(BusinessConsts.MALING_GROUP, BusinessConsts.MALING_RULE, nameof(MalingEnums.精确到分));
        // Maling is the amount minus what is paid: 12.36 - 12.40 = -0.04.
        Assert.Equal(-0.04m, OrderBusiness.Instance.CalculateMaling(12.36m));
        await Save(BusinessConsts.MALING_GROUP, BusinessConsts.MALING_RULE, nameof(MalingEnums.分以下直接去掉));
        // This rule pays 12.30, so the maling is 12.36 - 12.30 = 0.06.
        Assert.Equal(0.06m, OrderBusiness.Instance.CalculateMaling(12.36m));
        await Save(BusinessConsts.MALING_GROUP, BusinessConsts.MALING_ENABLE, "0");
        // With maling disabled, nothing is taken off or added.
        Assert.Equal(0m, OrderBusiness.Instance.CalculateMaling(12.36m));
    }

    [Fact]
    public async Task BackupRestoresTheChangedSettingAndADeletedBackupCannotBeRestored()
    {
        await using var server = await StartAndLogIn();
        // 精确到角 is the rule the backup holds, and the change made after the backup is what the
        // restore must undo.
        await Save(BusinessConsts.MALING_GROUP, BusinessConsts.MALING_RULE, nameof(MalingEnums.精确到角));
        await SettingBusiness.Instance.BakSetting("ANDROID|早班");
        await Save(BusinessConsts.MALING_GROUP, BusinessConsts.MALING_RULE, nameof(MalingEnums.分以下直接进一));

        // The tag singles out this backup among any others of the store and till.
        var bak = Assert.Single((await new CommonApi().QuerySettingBakData(BusinessConsts.StoreId, BusinessConsts.PosNo)).FindAll(o => o.Tag == "ANDROID|早班"));
        // The list entry comes back without its data.
        Assert.Null(bak.Data);
        // Only the print part restored: the maling rule stays as changed; then the cash part brings it back.
        await SettingBusiness.Instance.RestoreSetting(bak.Id, false, false, true);
        Assert.Equal(nameof(MalingEnums.分以下直接进一), BusinessDataCache.Cache.GetConfigStringValue(BusinessConsts.MALING_RULE));
        await SettingBusiness.Instance.RestoreSetting(bak.Id, false, true, false);
        Assert.Equal(nameof(MalingEnums.精确到角), BusinessDataCache.Cache.GetConfigStringValue(BusinessConsts.MALING_RULE));

        // After the delete, the store-wide list (with no till given) no longer holds this backup.
        await SettingBusiness.Instance.DeleteBakSetting(bak.Id);
        Assert.DoesNotContain((await new CommonApi().QuerySettingBakData(BusinessConsts.StoreId, null)), o => o.Id == bak.Id);
        // Restoring the deleted backup fails with the server's message.
        var refused = await Assert.ThrowsAsync<MessageException>(() => SettingBusiness.Instance.RestoreSetting(bak.Id, true, true, true));
        Assert.Equal("备份不存在", refused.Message);
    }

    [Fact]
    public async Task PasswordChangesOnlyWithTheOldOneWhichLoginThenRefuses()
    {
        await using var server = await StartAndLogIn();
        // A wrong old password is refused with a message.
        var wrong = await Assert.ThrowsAsync<MessageException>(() => new CommonApi().UpdatePassword("000000", "888888"));
        Assert.Equal("原密码错误", wrong.Message);
        // The right old password succeeds and returns the worker, number 1001.
        Assert.Equal("1001", (await new CommonApi().UpdatePassword("123456", "888888")).No);

        // The old password now fails to log in, with the message in Item2, while the new one gives
        // code 0 in Item1.
        Assert.Equal("工号或密码错误", (await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" })).Item2);
        Assert.Equal(0, (await new CommonApi().Login(new { WorkerNo = "1001", Password = "888888" })).Item1);
    }

    [Fact]
    public async Task UploadedLogIsKeptByTheServerUnderTheStoreAndTill()
    {
        await using var server = await StartAndLogIn();
        // The text is uploaded under a file name, and the server answers with a relative path.
        var path = await new CommonApi().UploadLogs("2026-01-05 10:00:00 [INFO] 收银开始\n", "2026-01-05.log");
        // The path is pos/files/logs, then the store code 001 given at registration, then the till
        // number, then the file name.
        Assert.Equal(Path.Combine("pos", "files", "logs", "001", BusinessConsts.PosNo, "2026-01-05.log"), path);
        // Joined to ServerDir, the path reaches the stored file, whose text is exactly what was
        // sent.
        Assert.Equal("2026-01-05 10:00:00 [INFO] 收银开始\n", File.ReadAllText(Path.Combine(ServerDir, path)));
        // An empty file name is refused.
        await Assert.ThrowsAsync<MessageException>(() => new CommonApi().UploadLogs("x", ""));
    }

    [Fact]
    public async Task HotSellingProductsFollowTheSalesRankingOnceSaved()
    {
        await using var server = await StartAndLogIn();
        // Builds the smallest upload body the test needs: each item has quantity 1 and its amount.
        object Order(string id, string finish, params (string ProductId, decimal Amount)[] items) => new
        {
            clientId = id, tradeNo = id, finishDate = finish,
            items = items.Select(o => new { productId = o.ProductId, productName = o.ProductId, quantity = 1, receivableAmount = o.Amount }),
        };
        var api = new CommonApi();
        await api.UploadOrder(Order("hot-1", "2026-01-05 10:00:00", ("1", 3m), ("2", 7.5m)));
        await api.UploadOrder(Order("hot-2", "2026-01-06 10:00:00", ("1", 6m), ("4", 3.9m)));
        // hot-3 finishes outside the queried range, so its 100 for product 4 does not count.
        await api.UploadOrder(Order("hot-3", "2025-12-01 10:00:00", ("4", 100m)));

        var ranking = (await api.GetAutoHotSellingProducts("2026-01-01 00:00:00", "2026-01-31 23:59:59")).ListData;
        // In range, product 1 sells 3 + 6 = 9, product 2 sells 7.5 and product 4 sells 3.9, which
        // gives the order 1, 2, 4.
        Assert.Equal(["1", "2", "4"], ranking.Select(o => o.ProductId));
        Assert.Equal(9m, ranking[0].SaleAmount);

        // Saved as the hot-selling page saves them: the ranking as LocalFlag 1, shown when the setting is "任意商品".
        await new SQLiteAsyncConnection(BaseBusiness.DbPath).InsertAllAsync(ranking.Select((o, i) => new HotSelling { Id = "hot-" + i, LocalFlag = 1, ProductId = o.ProductId, OrderNo = i + 1 }));
        // The ranked rows are stored first, so the setting alone decides whether they are shown.
        await Save(BusinessConsts.HOTSELLING_PRODUCT_GROUP, BusinessConsts.HOTSELLING_PRODUCT_ENABLE, "0");
        // With the setting off, no hot products come back even though the rows exist.
        Assert.Empty(await ProductBusiness.Instance.CacheHotSellingProduct());
        await Save(BusinessConsts.HOTSELLING_PRODUCT_GROUP, BusinessConsts.HOTSELLING_PRODUCT_ENABLE, "1");
        // Distinct collapses repeated ids before the order is compared.
        Assert.Equal(["1", "2", "4"], (await ProductBusiness.Instance.CacheHotSellingProduct()).Select(o => o.Id).Distinct());
    }
}
