using System.Net;
using System.Net.Sockets;
using System.Text;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.TicketSetting;
using DALLALIN.RENRIRA.AndroidBusiness.Tasks;
using DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// Price labels against the server stand-in: a price-label ticket's products print through the print queue and the
/// job manager to the label printer as TSC commands and the ticket's print is counted back; price-adjust tickets,
/// purchase receipts and the downloaded promotions import their products with the ticket's prices.
/// </summary>
[Collection("api")]
public class PriceTicketTests
{
    [Fact]
    public async Task PriceLabelTicketPrintsItsLabelsAsTscAndTheServerCountsThePrint()
    {
        await using var server = await PosShellTests.StartAndLogIn();
        await new DownloadDataBusiness(true).StartDownload();
        // Registered so that Encoding.GetEncoding("GBK") in the reader below can decode each
        // label.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var api = new ProductPriceLabelApi();
        // The first argument is 0 here and 1 after printing; the same single ticket is expected
        // under both.
        var ticket = Assert.Single((await api.TicketList(0, "2026-12-01", "2026-12-31", "JQ")).ListData);
        var all = PriceTicketIndex.SpecProducts();
        // Each detail line becomes a label product for its spec with its label count and is tagged
        // with the ticket's id.
        var products = (await api.TicketDetailList(ticket.Id.ToString(), 1, 20)).ListData.Select(o =>
        {
            var product = PriceTicketIndex.LabelProduct(all, o.SpecId, o.LabelNum);
            product.ProductPriceLabelTicket = ticket.Id.ToString();
            return product;
        }).ToList();

        // No label printer yet: nothing is queued and the ticket is not counted.
        await SaveConfig(BusinessConsts.PRICE_LABEL_PRINTER, "");
        // With an empty printer setting the job call throws, and the ticket's PrintNum stays 0.
        await Assert.ThrowsAsync<MessageException>(() => PrintHelper.AddPrintPriceTicketLabelJob(products, PriceTicketDesign.LoadTemplate()));
        Assert.Equal(0, Assert.Single((await api.TicketList(0, "2026-12-01", "2026-12-31", "JQ")).ListData).PrintNum);

        // A network label printer on loopback (NetPrinter always talks to port 9100); one connection per printed row.
        var printer = new TicketForPricePrintItem.PriceTicketPrinterObject { PortType = PortType.网口, Dpi = 203, BarcodeFormat = "CODE_128", BarcodeFormat13 = "EAN_13" };
        // The IP is stored in Data under "ip", and the whole object is serialized as the
        // price-label printer setting.
        printer.Data["ip"] = "127.0.0.1";
        await SaveConfig(BusinessConsts.PRICE_LABEL_PRINTER, JsonUtils.Serialize(printer));
        var listener = new TcpListener(IPAddress.Loopback, 9100);
        listener.Start();
        try
        {
            // Accepts and decodes connections until three labels are collected; the loop cannot
            // end early.
            var received = Task.Run(async () =>
            {
                var labels = new List<string>();
                while (labels.Count < 3)
                {
                    using var client = await listener.AcceptTcpClientAsync();
                    using var bytes = new MemoryStream();
                    await client.GetStream().CopyToAsync(bytes);
                    labels.Add(Encoding.GetEncoding("GBK").GetString(bytes.ToArray()));
                }
                return labels;
            });
            // JobManager runs the queued print job; it is stopped in finally so no job outlives
            // the test.
            JobManager.Start();
            await PrintHelper.AddPrintPriceTicketLabelJob(products, PriceTicketDesign.LoadTemplate());

            var labels = await received.WaitAsync(TimeSpan.FromSeconds(30));
            // Two of the three labels are for the same product; the first carries its EAN13
            // barcode and price.
            Assert.Equal(2, labels.Count(o => o.Contains("\"可口可乐 330ml\"")));
            Assert.Contains("BARCODE 16,160,\"EAN13\",40,1,0,2,4,\"6900000000011\"", labels[0]);
            Assert.Contains("\"￥3\"", labels[0]);
            Assert.Contains("\"维达抽纸\"", labels[2]);
            // Line endings are normalized first, so every label must begin with CLS and a 40 x 30
            // mm SIZE in either line-ending style.
            Assert.All(labels, o => Assert.StartsWith("CLS\r\nSIZE 40 mm,30 mm", o.ReplaceLineEndings("\r\n")));
        }
        finally
        {
            JobManager.Stop();
            listener.Stop();
        }
        // Found again with 1 as the first argument, now with PrintNum 1, so the print was reported
        // back exactly once.
        var printed = Assert.Single((await api.TicketList(1, "2026-12-01", "2026-12-31", "JQ")).ListData);
        Assert.Equal(1, printed.PrintNum);
    }

    [Fact]
    public async Task AdjustPriceTicketPurchaseReceiptAndPromotionImportTheirProducts()
    {
        await using var server = await PosShellTests.StartAndLogIn();
        await new DownloadDataBusiness(true).StartDownload();
        var all = PriceTicketIndex.SpecProducts();

        var adjustApi = new AdjustPriceApi();
        // An unfiltered query with status 0 finds no adjust ticket; the filtered one with status 1
        // finds exactly one.
        Assert.Empty((await adjustApi.TicketList("", "", 0, 1, 20, "2026-12-01", "2026-12-31")).ListData);
        var adjust = Assert.Single((await adjustApi.TicketList("TJ", "赵", 1, 1, 20, "2026-12-01", "2026-12-31")).ListData);
        var lines = (await adjustApi.TicketDetailList(adjust.Id, 1, 20)).ListData;
        // Both specs move from 7.5 to 6.9.
        Assert.Equal([("原味 70g", 7.5m, 6.9m), ("黄瓜味 70g", 7.5m, 6.9m)], lines.Select(o => (o.SpecName, o.OldSalePrice, o.NewSalePrice)));
        // The second spec is not the product's default one: it is found by its spec and keeps its own code.
        var spec = PriceTicketIndex.LabelProduct(all, lines[1].SpecId, 1);
        Assert.Equal(("乐事薯片", "黄瓜味 70g", "6900000000035", "1"), (spec.Name, spec.SpecName, spec.BarCode, spec.Ext1));

        var receiptApi = new PurchaseReceiptApi();
        // A later date range with status -1 finds no receipt.
        Assert.Empty((await receiptApi.TicketList("", "", -1, 1, 20, "2026-12-10", "2026-12-31")).ListData);
        var receipt = Assert.Single((await receiptApi.TicketList("SH", "", 1, 1, 20, "2026-12-01", "2026-12-31")).ListData);
        var line = Assert.Single((await receiptApi.TicketDetailList(receipt.Id, 1, 20)).ListData);
        Assert.Equal(("可口可乐 330ml", "6900000000011", 24m), (line.ProductName, line.BarCode, line.Quantity));
        // The receipt line's spec resolves to a product whose sale price is 3.
        Assert.Equal(3m, PriceTicketIndex.LabelProduct(all, line.SpecId, 1).SalePrice);

        // 导入促销 reads the promotions downloaded to the till and lists the products of the one picked.
        var promotion = (await BusinessDataCache.Cache.Query<PromotionTicket>()).Single(o => o.Title == "雪碧直接特价2.5元");
        // LabelProducts keys the promotion's products by SpecId and asks for one label each. It
        // copies each SpecialPrice onto the matched product, so the result holds sale price 3 next
        // to special price 2.5.
        var promoted = PriceTicketIndex.LabelProducts(all, await BusinessDataCache.Cache.Query<PromotionProduct>(o => o.PromotionId == promotion.Id), o => o.SpecId, o => 1, (o, product) => product.SpecialPrice = o.SpecialPrice);
        var sprite = Assert.Single(promoted);
        Assert.Equal(("雪碧 330ml", 3m, 2.5m), (sprite.Name, sprite.SalePrice, sprite.SpecialPrice));
    }

    private static Task<bool> SaveConfig(string key, string value)
    {
        // Builds the config entry in the print-option group under the given key and saves it
        // through SettingBusiness.
        return SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(BusinessConsts.GROUP_PRINT_OPTION_PARAMETER, key, value));
    }
}
