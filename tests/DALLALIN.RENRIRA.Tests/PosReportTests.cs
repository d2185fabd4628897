using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Tasks;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The POS reports against the server stand-in: the stock summaries of the seed stock, the deposit reports after a
/// deposit and a partial take-back, and the gift-card flow after a gift-card sale and a sale paid by gift card.
/// </summary>
[Collection("api")]
public class PosReportTests
{
    [Fact]
    public async Task StockSummariesSumTheSeedStockAndTheNonZeroFilterHidesEmptyRows()
    {
        await using var server = await PosShellTests.StartAndLogIn();
        var api = new StockApi();
        // The two calls differ in the seventh argument (0 for all, 1 for non-zero) and in the page
        // size: page 1 of size 2 against page 1 of size 100.
        var all = await api.StockSummaryProduct<JObject>(null, null, null, null, null, null, 0, null, null, 1, 2, null);
        var nonzero = await api.StockSummaryProduct<JObject>(null, null, null, null, null, null, 1, null, null, 1, 100, null);
        // Every spec is a row; a page holds pageSize of them; the totals cover all rows.
        Assert.Equal(2, all.ListData.Count);
        // Hiding the empty rows leaves fewer rows in total.
        Assert.True(all.TotalCount > nonzero.TotalCount);
        Assert.All(nonzero.ListData, o => Assert.NotEqual(0m, o.Value<decimal>("quantity")));
        // The total of 144.5 equals the two store quantities checked below, 110.5 + 34; spec 101
        // alone holds 72.
        Assert.Equal(144.5m, nonzero.SumData.Value<decimal>("quantity"));
        Assert.Equal(72m, nonzero.ListData.Single(o => o.Value<string>("specId") == "101").Value<decimal>("quantity"));

        // A parent category takes in its sub-categories; a store counts its own warehouse; limits bound the quantity.
        var food = await api.StockSummaryCategory<JObject>("1", 1, null, null, 1, 20, null);
        Assert.Equal(["饮料", "零食", "生鲜"], food.ListData.Select(o => o.Value<string>("categoryName")));
        var stores = await api.StockSummaryStore<JObject>(null, null, null, null, null, null, 0, null, null, 1, 20, null);
        Assert.Equal([110.5m, 34m], stores.ListData.Select(o => o.Value<decimal>("quantity")));
        // Warehouse 2 with the bound 20 leaves only spec 101.
        var limited = await api.StockSummaryWarehouse<JObject>("2", null, null, null, null, null, null, 1, "20", "", 1, 20, null);
        Assert.Equal("101", Assert.Single(limited.ListData).Value<string>("specId"));
    }

    [Fact]
    public async Task DepositReportsShowTheDepositTheTakeBackAndTheRest()
    {
        await using var server = await PosShellTests.StartAndLogIn();
        var api = new DepositOrderApi();
        // Deposits 3 of spec 101 under a new order number for a new mobile.
        var deposit = new DepositOrder
        {
            Id = SnowFlakeUtil.GetIdStr(), TradeNo = "T" + SnowFlakeUtil.GetIdStr(), OrderNo = "JC" + SnowFlakeUtil.GetIdStr(), Mobile = "13900000019",
            StoreId = BusinessConsts.StoreId, StoreName = "演示门店", WorkerNo = BusinessConsts.Worker.No, SetDate = DateTimeUtil.GetNowFormat(),
            Items = [new DepositOrderItem { ProductName = "可口可乐 330ml", SpecId = "101", Quantity = 3, DepositQuantity = 3 }],
        };
        await api.Upload(deposit);
        // The same object is reused for the take-back, with a pick number, a new time and 1 of the
        // 3.
        deposit.PickNo = "QH" + deposit.Id;
        deposit.SetDate = DateTimeUtil.GetNowFormat();
        deposit.Items = [new DepositOrderItem { ProductName = "可口可乐 330ml", SpecId = "101", Quantity = 1 }];
        await api.DepositOrderReceive(deposit);
        var today = DateTime.Today.ToString("yyyy-MM-dd");

        var record = Assert.Single((await api.DepositRecordRpt(new DepositRecordParam { TradeNo = deposit.OrderNo, StartTime = today, EndTime = today, PageNumber = "1", PageSize = "20" })).ListData);
        // 3 were deposited and 1 taken back, so 3 − 1 = 2 remain, with status 1; the item's
        // ProductNo is spec 101's barcode.
        Assert.Equal((3m, 1m, 2m, 1), (record.DepositQuantity, record.ReceiveQuantity, record.ResidueQuantity, record.Status));
        Assert.Equal("6900000000011", Assert.Single(record.Items).ProductNo);
        // Filtering by DepositType 2 finds nothing for this deposit.
        Assert.Empty((await api.DepositRecordRpt(new DepositRecordParam { TradeNo = deposit.OrderNo, DepositType = "2", PageNumber = "1", PageSize = "20" })).ListData);

        // The take-back history shows the pick number with a quantity of 1, and the residue report
        // shows the 2 left.
        var take = Assert.Single((await api.DepositTakeHistory(null, null, deposit.OrderNo, null, null, null, null, today, today, 1, 20)).ListData);
        Assert.Equal((deposit.PickNo, 1m), (take.TakeNo, take.Quantity));
        var rest = Assert.Single((await api.DepositProductQty(null, null, null, null, null, null, today, today, 1, 20)).ListData, o => o.DepositNo == deposit.OrderNo);
        Assert.Equal(2m, rest.ResidueQuantity);
        // Taken back in the store it was deposited in: no cross-store pick.
        Assert.Empty((await api.CrossPickRptQuery(new CrossPickParam { PageNumber = "1", PageSize = "20" })).ListData);
    }

    [Fact]
    public async Task GiftCardFlowHoldsTheCardSaleAndTheSalePaidByGiftCard()
    {
        await using var server = await PosShellTests.StartAndLogIn();
        // Store data is downloaded before the sale, unlike the other tests here.
        await new DownloadDataBusiness(true).StartDownload();
        var member = new MemberApi();
        var card = await member.QueryGiftCardInfo("G0000002");
        // The card is sold at its advice amount, paid in cash.
        var sale = new GiftCardSaleOrder
        {
            ClientId = SnowFlakeUtil.GetIdStr(), TradeNo = "GS" + SnowFlakeUtil.GetIdStr(), Quantity = 1, FaceAmount = card.FaceAmount, AdviceAmount = card.AdviceAmount,
            PaidAmount = card.AdviceAmount, WorkerNo = "1001", ShopName = "演示门店", FinishDate = DateTimeUtil.GetNowFormat(), Items = [card],
            Pays = [new GiftCardSaleOrderPay { No = "01", Name = "现金", PaidAmount = card.AdviceAmount }],
        };
        await member.GiftCardSale(sale);

        // A sale paid by the gift card, uploaded by the order job.
        var order = new OrderObject { Id = SnowFlakeUtil.GetIdStr(), TradeNo = "T" + SnowFlakeUtil.GetIdStr(), TenantId = "1001", WorkerNo = "1001", WorkerName = "王收银", FinishDate = DateTimeUtil.GetNowFormat() };
        await OrderBusiness.Instance.Insert(order);
        await OrderBusiness.Instance.Insert(new OrderPay { Id = order.Id + "-p", OrderId = order.Id, TradeNo = order.TradeNo, No = "10", Name = "礼品卡", CardNo = card.CardNo,
            PaidAmount = 30m, Amount = 30m, CardAftAmount = 70m, PayNo = "P" + order.Id, VoucherNo = "V" + order.Id, PayTime = order.FinishDate });
        // With both flags on, the job uploads the order, and its UploadStatus becomes 1.
        BusinessConsts.Online = BusinessConsts.UploadData4Order = true;
        await new OrderUploadJob().Execute();
        Assert.Equal(1, (await OrderBusiness.Instance.Get<OrderObject>(x => x.Id == order.Id)).UploadStatus);

        // With no filters, the trade query returns both the sale (售卡, 100) and the payment (支付, 30
        // taken, 70 left, with its pay number).
        var trades = (await member.GiftCardTradeQuery(null, null)).Trades;
        var sold = Assert.Single(trades, o => o.TradeNo == sale.TradeNo);
        Assert.Equal(("售卡", card.CardNo, 100m), (sold.TradeType, sold.CardNo, sold.TotalAmount));
        var paid = Assert.Single(trades, o => o.TradeNo == order.TradeNo);
        Assert.Equal(("支付", card.CardNo, 30m, 70m, "P" + order.Id), (paid.TradeType, paid.CardNo, paid.TotalAmount, paid.AftAmount, paid.PayNo));
        // One trade asked for by its voucher number.
        var one = await member.GiftCardTradeQuery("V" + order.Id, null);
        Assert.Equal(order.TradeNo, Assert.Single(one.Trades).TradeNo);
        // The query also carries the found trade's number in its own TradeNo.
        Assert.Equal(order.TradeNo, one.TradeNo);
    }
}
