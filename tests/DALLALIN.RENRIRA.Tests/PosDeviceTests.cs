using System.Net;
using System.Net.Sockets;
using System.Text;
using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.EventsManager;
using Microsoft.AspNetCore.Builder;
using Microsoft.Maui.ApplicationModel;
using StandIn.Server;
using Xunit;
using Printer = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// POS devices as the settings pages set them up: the test ticket of a network printer, a USB printer that is not
/// attached, and the goods upload to a barcode scale (the scale stand-in on loopback).
/// </summary>
[Collection("api")]
public class PosDeviceTests
{
    /// <summary>
    /// The app started, its device bound, worker 1001 logged in and the store's data downloaded.
    /// </summary>
    private static async Task<WebApplication> StartAndLogIn()
    {
        // The caller's await using stops the returned server when the test ends; its seed data is
        // read from seed.json beside the test binaries.
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"));
        // The application's startup runs with a zero handle and no ownership transfer, before any
        // table or cache is touched.
        new DALLALIN.RENRIRA.AndroidClient.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        // Tables are created before the cache is loaded and before anything is saved into it; the
        // callback passed to LoadCache does nothing.
        await new InitBusiness().CreateTables();
        await BusinessDataCache.LoadCache(_ => { });
        // The register response is copied into an Authc, saved and reloaded into the cache, so the
        // Login that follows runs with the binding already in place.
        var authc = await new CommonApi().Register("1001", "001", BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
        await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
        await BusinessDataCache.Cache.UpdateCache<Authc>();
        // Item3 of the login result becomes the current worker.
        BusinessConsts.Worker = (await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" })).Item3;
        // The download runs last, once both the binding and the worker are set.
        await new DownloadDataBusiness(true).StartDownload();
        return server;
    }

    /// <summary>
    /// A printer as EditPrinter saves it, with the tickets it prints.
    /// </summary>
    private static async Task SavePrinter(string id, string port, string address, params string[] tickets)
    {
        // Every command of the printer row is taken from a fresh EscPosCommand; the Chinese values
        // choose the generic print mode, no beep and a full cut.
        var command = new EscPosCommand();
        await BusinessDataCache.Cache.InsertOrReplace(new PrinterItem
        {
            Id = id, Name = id, Port = port, IpAddress = address, DriverName = address, DynamicLibrary = "通用打印模式", BrandName = "通用打印机",
            PageWidth = 80, CutType = "全切", BeepType = "不蜂鸣", Rotation = "0", InitCommand = command.InitCommand, NormalCommand = command.NormalCommand,
            DoubleHeightCommand = command.DoubleHeightCommand, DoubleWidthCommand = command.DoubleWidthCommand, DoubleWidthHeightCommand = command.DoubleWidthHeightCommand,
            CutPageCommand = command.CutPageCommand, CashboxCommand = command.CashboxCommand, AlignLeftCommand = command.AlignLeftCommand,
            AlignCenterCommand = command.AlignCenterCommand, AlignRightCommand = command.AlignRightCommand, BeepCommand = command.BeepCommand, FeedBackCommand = command.FeedBackCommand,
        });
        // All ticket rows are deleted first, so after each call the table holds only the tickets
        // passed here; the second SavePrinter call in the printer test therefore drops the Sell
        // ticket of front.
        await BusinessDataCache.Cache.Execute("DELETE FROM pos_printer_ticket");
        foreach (var ticket in tickets)
        {
            // The id is printer id plus ticket name, e.g. frontSell, so InsertOrReplace keeps one
            // row per printer and ticket.
            await BusinessDataCache.Cache.InsertOrReplace(new PrinterTicket { Id = id + ticket, PrinterId = id, PrintTicket = ticket, Copies = 1 });
        }
        // The printer cache is refreshed so the print helpers see the new row.
        await BusinessDataCache.Cache.UpdateCache<PrinterItem>();
    }

    /// <summary>
    /// Accepts exactly one connection on a background task and reads it until the printer side
    /// closes the stream, so the task ends only when the job has been fully written.
    /// </summary>
    private static Task<byte[]> Receive(TcpListener listener) => Task.Run(async () =>
    {
        using var client = await listener.AcceptTcpClientAsync();
        using var bytes = new MemoryStream();
        await client.GetStream().CopyToAsync(bytes);
        return bytes.ToArray();
    });

    [Fact]
    public async Task TestTicketAndLabelReachTheNetworkPrinterAndAMissingUsbPrinterIsNotFound()
    {
        await using var server = await StartAndLogIn();
        // GBK needs the code-pages provider on .NET; the printed text is matched as GBK bytes.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var gbk = Encoding.GetEncoding("GBK");
        // NetPrinter always talks to port 9100: the printer gets its own loopback address.
        var address = $"127.0.{Random.Shared.Next(1, 250)}.{Random.Shared.Next(2, 250)}";
        // The third octet starts at 1, so the address never falls in 127.0.0.x, where the API
        // server listens; a random address keeps runs from clashing on port 9100.
        var listener = new TcpListener(IPAddress.Parse(address), 9100);
        // The listener is started before any print call, so the printer's connect is queued even
        // before an accept is pending.
        listener.Start();
        try
        {
            // The printer front takes only the Sell ticket, so a Sell test ticket goes to this
            // address.
            await SavePrinter("front", "网口", address, nameof(PrintTicketEnum.Sell));
            var received = Receive(listener);
            var line = new PrintContent { Format = RowFormat.None, Content = new StringBuilder("打印测试"), FontStyle = Printer.FontStyle.倍宽倍高, BitmapFile = "" };
            // The single line prints double width and double height; Item1 is the success flag,
            // and Item2 is shown when the assert fails.
            var result = await PrintHelper.PrintTestTicket(PrintTicketEnum.Sell, [line]);
            Assert.True(result.Item1, result.Item2);
            // Twenty seconds bounds the wait, so a job that never connects fails the test instead
            // of hanging it.
            var data = await received.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Equal(new byte[] { 0x1B, 0x40 }, data.Take(2));
            // IndexOf gives -1 when the text is absent and 0 only at the very start, so > 0
            // requires the text and the cut to appear after the two init bytes.
            Assert.True(data.AsSpan().IndexOf(gbk.GetBytes("打印测试")) > 0);
            Assert.True(data.AsSpan().IndexOf(new byte[] { 0x1D, 0x56, 0x42 }) > 0, "cut");

            // Saving the label printer clears the earlier ticket rows, so PackageLabel now reaches
            // the same listener through a new accept.
            await SavePrinter("label", "网口", address, nameof(PrintTicketEnum.PackageLabel));
            received = Receive(listener);
            // A one-column label, 40 by 30, with a product-name field and a barcode field 10 units
            // lower; the assertions below find the item's name and barcode in the output.
            var surface = new DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.PrintLabelTemplate
            {
                Control = new() { LabelColumnNum = 1, BqWidth = 40, BqHeight = 30, LabelRowLength = 2 },
                ContentList = [new() { Name = "品名", Text = "#品名#", FontSize = 1, Rotation = "0", PrintFlag = true }, new() { Name = "条形码", Text = "#条形码#", Rotation = "0", Y = 10, PrintFlag = true }],
            };
            var item = new DALLALIN.RENRIRA.AndroidModel.DataModels.OrderItem { TradeNo = "T1", BarCode = "6900000000011", ProductName = "测试商品", Quantity = 1, Price = 3m, TotalReceivableAmonut = 3m };
            result = await PrintHelper.PrintTestLabel(PrintTicketEnum.PackageLabel, item, surface);
            Assert.True(result.Item1, result.Item2);
            // The label job is decoded as GBK text and checked for its size line, the quoted
            // product name and a BARCODE command carrying the item's barcode.
            var label = gbk.GetString(await received.WaitAsync(TimeSpan.FromSeconds(20)));
            Assert.Contains("SIZE 40 mm,30 mm", label);
            Assert.Contains("\"测试商品\"", label);
            Assert.Contains("BARCODE", label);
            Assert.Contains("6900000000011", label);
        }
        finally
        {
            // Stopping the listener in finally frees the port even when an assert fails.
            listener.Stop();
        }

        // No USB device is attached: the printer search finds none and the test ticket has no printer.
        Assert.Empty(USBPrinter.GetAllUsbPrinters());
        // With no device attached, the USB printer named usb is reported by name in angle
        // brackets.
        await SavePrinter("usb", "USB", "usb-1", nameof(PrintTicketEnum.Sell));
        var usb = await PrintHelper.PrintTestTicket(PrintTicketEnum.Sell, [new PrintContent { Format = RowFormat.None, Content = new StringBuilder("x") }]);
        Assert.Equal((false, "未找到打印机<usb>"), (usb.Item1, usb.Item2));
    }

    [Fact]
    public async Task ScaleUploadSendsTheGoodsOnceToTheScaleAndAClosedPortIsReported()
    {
        await using var server = await StartAndLogIn();
        var port = TestPlatform.FreePort();
        using var scale = new ScaleListener(IPAddress.Loopback, port, Path.Combine(TestPlatform.DataDir, "server"));
        await scale.StartAsync(CancellationToken.None);
        var messages = new List<string>();
        // Notifications may arrive on other threads, so each addition to the list is locked; each
        // message is the text of args.Data.
        MsgEventProvider.AsyncEventHandler<MsgEventArgs> notified = (_, args) => { lock (messages) messages.Add(args.Data.ToString()); return Task.CompletedTask; };
        // The handler is registered with this test as owner, so the finally block can remove
        // exactly this handler.
        MsgEvent.Receive(BusinessConsts.BARCODESCALE_STATUS_NOTIFY, notified, this);
        try
        {
            // A scale as BarcodeScaleParameterDetail saves it, with the weighed apple (its own scale code wins).
            var item = new BarcodeScaleItem { Name = "1号条码秤", BrandName = "DaHua_TM", IpAddress = "127.0.0.1", Port = port.ToString(), EnableHotKey = "1" };
            var apple = ProductBusiness.Instance.GetCanSaleProduct().First(x => x.Id == "3");
            // Saving binds the apple, with its spec, under scale code 3 to the scale.
            await BarcodeScaleBusiness.Instance.Save(item, [new BarcodeScaleItemProduct { Id = "scale-apple", ProductId = apple.Id, SpecId = apple.SpecId, Name = apple.Name, SteelyardCode = "3" }]);
            Assert.True(await BarcodeScaleBusiness.TestBarCodeScaleIp("127.0.0.1", port));

            // A full upload (true) sends the one bound product: scale code 3 appears as PLU 0003,
            // followed by the apple's barcode and its special price with two decimals, and the
            // record ends with the name.
            await BarcodeScaleBusiness.Instance.DoUpload(item, true);
            var record = Assert.Single(scale.Records);
            Assert.Contains($"PLU 0003 条码 {apple.BarCode} 单价 {apple.SpecialPrice:0.00} 称重", record);
            Assert.EndsWith($"品名 {apple.Name}", record);
            Assert.Contains($"传秤-127.0.0.1:{port}完成，共1条", messages);
            // TransCount on the saved scale product is 1 after this one successful send.
            var saved = Assert.Single(await BarcodeScaleBusiness.Instance.ListItems(item));
            Assert.Equal(1, saved.TransCount);

            // Nothing changed since: the incremental upload sends nothing.
            await BarcodeScaleBusiness.Instance.DoUpload(item, false);
            Assert.Single(scale.Records);
            Assert.Contains("<1号条码秤>传秤数据无变化，跳过传输", messages);

            // A scale whose port nobody listens on.
            var closed = TestPlatform.FreePort();
            // The closed port already fails the connection test before any upload is tried.
            Assert.False(await BarcodeScaleBusiness.TestBarCodeScaleIp("127.0.0.1", closed));
            // Only the port of the same item changes, so the upload targets the same saved scale
            // and its products.
            item.Port = closed.ToString();
            await BarcodeScaleBusiness.Instance.DoUpload(item, true);
            Assert.Contains($"传秤-127.0.0.1:{closed}无法连接", messages);
            // The failed upload is reported as failed and not counted as sent.
            Assert.Contains("<1号条码秤>传秤失败", messages);
            Assert.Equal(1, Assert.Single(await BarcodeScaleBusiness.Instance.ListItems(item)).TransCount);
            // After the failed upload, the status check marks this scale Disabled in the saved
            // list.
            await BarcodeScaleBusiness.Instance.CheckScaleStatus([item]);
            Assert.Equal(BarcodeScaleStatus.Disabled, (await BarcodeScaleBusiness.Instance.List()).Single(x => x.Id == item.Id).Status);
        }
        finally
        {
            // Removing the handler and stopping the scale in finally keep later tests free of this
            // listener, even when an assert fails.
            MsgEvent.RemoveListener(BusinessConsts.BARCODESCALE_STATUS_NOTIFY, notified, this);
            await scale.StopAsync(CancellationToken.None);
        }
    }
}
