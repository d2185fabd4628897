/*
 * Sends a point-adjustment ticket through the print path to a TCP listener the test opens on
 * loopback port 9100 and checks the raw bytes it receives, and separately checks that the print
 * template passes line, column and grid rows through. The first test writes a printer record and a
 * ticket-to-printer binding into the business cache, starts accepting before it prints so the
 * single connection is caught, then searches the bytes for the commands configured on the printer
 * and for GBK-encoded text.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidModel;
using SQLite;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The POS print path: a ticket built by PrintHelper goes through the print engine (template → lines →
/// ESC/POS bytes in GBK) to the network printer configured for it, here a listener on loopback.
/// </summary>
[Collection("api")]
public class PosPrintTests
{
    [Fact]
    public async Task PointAdjustTicketReachesNetworkPrinterAsEscPos()
    {
        // The value is discarded; the property is read only for whatever setup reading it performs
        // before BaseBusiness.DbPath is used.
        _ = TestPlatform.DataDir;
        // The POS app registers the code pages at start, as the SELVITIA app does (GBK).
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        // A network printer for the ticket, as the cache loads it from the printer tables. NetPrinter
        // always talks to port 9100 (PrinterFactory.GetNetPrinter), so the listener takes that port.
        var db = new SQLiteAsyncConnection(BaseBusiness.DbPath);
        await db.CreateTableAsync<PrinterItem>();
        await db.CreateTableAsync<PrinterTicket>();
        // The command fields are comma-separated decimal bytes, and the asserts below look for
        // three of them: InitCommand 27,64 (0x1B 0x40), DoubleWidthHeightCommand 27,33,48 (0x1B
        // 0x21 0x30) and CutPageCommand 29,86,66,0 (0x1D 0x56 0x42 0x00).
        await BusinessDataCache.Cache.InsertOrReplace(new PrinterItem
        {
            Id = "net-printer", Name = "前台", Port = "网口", PortOrDriver = 0, IpAddress = "127.0.0.1",
            DynamicLibrary = "通用打印模式", PageWidth = 80, CutType = "切纸", BeepType = "不蜂鸣",
            InitCommand = "27,64", NormalCommand = "27,33,0", DoubleHeightCommand = "27,33,16",
            DoubleWidthCommand = "27,33,32", DoubleWidthHeightCommand = "27,33,48", CutPageCommand = "29,86,66,0",
            CashboxCommand = "27,112,0,48,192", AlignLeftCommand = "27,97,48", AlignCenterCommand = "27,97,49",
            AlignRightCommand = "27,97,50", BeepCommand = "27,66", FeedBackCommand = "27,101,n"
        });
        // Binds the Sell ticket to this printer with one copy; UpdateCache reloads the
        // PrinterTicket list so the print call finds the binding.
        await BusinessDataCache.Cache.InsertOrReplace(new PrinterTicket { Id = "ticket-sell", PrintTicket = "Sell", PrinterId = "net-printer", Copies = 1 });
        await BusinessDataCache.Cache.UpdateCache<PrinterTicket>();

        // The listener has to be started before printing, or the printer's connection would be
        // refused.
        var listener = new TcpListener(IPAddress.Loopback, 9100);
        listener.Start();
        try
        {
            // Accepting runs on its own task so printing can proceed meanwhile; CopyToAsync reads
            // until the sender closes, so the bytes come back only after the whole job is sent.
            var received = Task.Run(async () =>
            {
                using var client = await listener.AcceptTcpClientAsync();
                using var bytes = new MemoryStream();
                await client.GetStream().CopyToAsync(bytes);
                return bytes.ToArray();
            });

            await PrintHelper.PrintPointAjustTicket(PrintTicketEnum.Sell, "会员积分调整单", new Dictionary<string, string>
            {
                ["operat"] = "增加", ["point"] = "20", ["beforePoint"] = "100", ["afterPoint"] = "120",
                ["cashier"] = "张三", ["posNo"] = "POS01", ["memberName"] = "李四", ["memberNo"] = "M0001",
                ["reason"] = "活动赠送", ["orderNo"] = "PA20240506001"
            });

            // The time limit makes a job that never arrives fail the test instead of hanging it.
            var data = await received.WaitAsync(TimeSpan.FromSeconds(20));
            var gbk = Encoding.GetEncoding("GBK");
            Assert.Equal(new byte[] { 0x1B, 0x40 }, data.Take(2));
            Assert.True(data.AsSpan().IndexOf(new byte[] { 0x1B, 0x21, 0x30 }) >= 0, "double size title");
            foreach (var text in new[] { "会员积分调整单", "收银员：张三", "姓名：李四", "调整后积分：120", "调整原因：活动赠送" })
            {
                Assert.True(data.AsSpan().IndexOf(gbk.GetBytes(text)) >= 0, text);
            }
            // Greater than zero, not merely found: the cut must follow at least the leading init
            // bytes.
            Assert.True(data.AsSpan().IndexOf(new byte[] { 0x1D, 0x56, 0x42, 0x00 }) > 0, "cut");
        }
        finally
        {
            // Stopping in finally frees port 9100 for later tests even when an assert fails.
            listener.Stop();
        }
    }

    [Fact]
    public void PreparedLineColumnAndGridRowsArePrinted()
    {
        _ = TestPlatform.DataDir;
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var rows = new[] { RowFormat.Line, RowFormat.Column, RowFormat.Grid }
            .Select(x => new PrintContent { Format = x, Content = new StringBuilder(x.ToString()), BitmapFile = string.Empty }).ToList();

        // Each row's content is just its format's name; line and column rows are expected to end
        // with a newline, while the grid row only has to appear.
        var printed = string.Concat(new PrinterTemplate().Parse(new PrinterObject(), rows).Select(x => x.Content.ToString()));

        Assert.Contains("Line" + Environment.NewLine, printed);
        Assert.Contains("Column" + Environment.NewLine, printed);
        Assert.Contains("Grid", printed);
    }
}
