using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using StandIn.Server;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The POS member jobs through MemberApi and MemberBusiness against the server stand-in: query, open and edit,
/// recharge by scheme (printed to the network printer stand-in) and its reverse, points, times cards, card
/// report-lost/exchange/refund with the member password, gift card sale and plus membership. Each test starts a
/// fresh server (its seed members), binds the device and logs in.
/// </summary>
[Collection("api")]
public class PosMemberTests
{
    /// <summary>
    /// The seed member's mobile, card and password that most tests start from.
    /// </summary>
    private const string Mobile = "13800000001", CardNo = "80000001", Password = "123456";

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own MemberApi.
    /// </summary>
    private readonly MemberApi api = new();

    private static async Task<WebApplication> StartAsync(string printerAddress = null)
    {
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"),
            Path.Combine(AppContext.BaseDirectory, "seed.json"), 0, printerAddress);
        new DALLALIN.RENRIRA.AndroidClient.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await new InitBusiness().CreateTables();
        await BusinessDataCache.LoadCache(_ => { });
        var authc = await new CommonApi().Register("1001", "001", BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
        await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
        await BusinessDataCache.Cache.UpdateCache<Authc>();
        BusinessConsts.Worker = (await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" })).Item3;
        return server;
    }

    /// <summary>
    /// Looks a member up by mobile and returns it with its cards and points.
    /// </summary>
    private async Task<Member> MemberAsync(string mobile = Mobile) => await api.QueryMemberInfo("mobile", mobile);

    [Fact]
    public async Task HubFindsSeedMemberByMobileWithCardBalanceAndPointsAndNoneForUnknownMobile()
    {
        await using var server = await StartAsync();

        // The seed mobile yields exactly one member in the returned list.
        var found = await api.QueryMemberInfoByMobile("mobile", Mobile);
        var member = Assert.Single(found.ListData);
        Assert.Equal("李四", member.Name);
        Assert.Equal(500, member.Point);
        Assert.Equal((CardNo, 200m), (member.CardList[0].CardNo, member.CardList[0].TotalAmount));
        // An unknown mobile gives an empty list rather than an exception.
        Assert.Empty((await api.QueryMemberInfoByMobile("mobile", "13999999999")).ListData);
        // Searching by the name 王五 alone, page 1 of 20, finds one member, whose card is 80000002.
        var list = await api.QueryMemberList("", "王五", 1, 20, 0, -1);
        Assert.Equal("80000002", Assert.Single(list.ListData).CardNo);
    }

    [Fact]
    public async Task OpenedMemberIsEditedGetsASecondCardAndItsMobileCannotOpenAgain()
    {
        await using var server = await StartAsync();

        // A member opened without a card number gets its mobile as its card number.
        var opened = await api.OpenNewMember(new Member { Name = "赵六", Mobile = "13900000009", Password = "111111", CardTypeId = "1" });
        Assert.Equal("13900000009", opened["cardNo"]);
        // Opening a second member with the same mobile is refused with 手机号已开卡.
        var refused = await Assert.ThrowsAsync<MessageException>(() => api.OpenNewMember(new Member { Name = "重复", Mobile = "13900000009" }));
        Assert.Contains("手机号已开卡", refused.Message);

        // The member is reloaded by the memberId from the open response before it is edited.
        var member = await MemberBusiness.Instance.ReloadMember(opened["memberId"]);
        member.Name = "赵六六";
        member.Birthday = "1990-05-06";
        await api.UpdateMemberSimple(member);
        // A second card, 80000010, is opened; the card list then holds the mobile card first and
        // this one second.
        await api.OpenNewCard(member.Id, "80000010", "1", "", "", 0, member.Mobile);

        var edited = await MemberAsync("13900000009");
        Assert.Equal(("赵六六", "1990-05-06"), (edited.Name, edited.Birthday));
        Assert.Equal(["13900000009", "80000010"], edited.CardList.Select(x => x.CardNo));
    }

    [Fact]
    public async Task RechargeBySchemeAddsGiftPrintsItsTicketAndReverseTakesAllBack()
    {
        // The third octet starts at 1, so the printer address can never be the API server's
        // 127.0.0.1.
        var printerAddress = $"127.0.{Random.Shared.Next(1, 250)}.{Random.Shared.Next(2, 250)}";
        await using var server = await StartAsync(printerAddress);
        // The store and printer rows are written straight into the local cache, and each cache is
        // refreshed, because this StartAsync downloads nothing.
        await BusinessDataCache.Cache.InsertOrReplace(new StoreInfo { Id = "1", Code = "001", Name = "演示门店", PrintName = "演示门店" });
        await BusinessDataCache.Cache.UpdateCache<StoreInfo>();
        // The commands are stored as comma-separated byte values; the PrinterTicket row below
        // sends the recharge ticket to this printer.
        await BusinessDataCache.Cache.InsertOrReplace(new PrinterItem
        {
            Id = "member-printer", Name = "前台", Port = "网口", IpAddress = printerAddress, DynamicLibrary = "通用打印模式", PageWidth = 80,
            CutType = "切纸", BeepType = "不蜂鸣", InitCommand = "27,64", NormalCommand = "27,33,0", CutPageCommand = "29,86,66,0",
            AlignLeftCommand = "27,97,48", AlignCenterCommand = "27,97,49", DoubleHeightCommand = "27,33,16", FeedBackCommand = "27,101,n",
        });
        await BusinessDataCache.Cache.InsertOrReplace(new PrinterTicket { Id = "member-recharge", PrintTicket = nameof(PrintTicketEnum.会员卡充值), PrinterId = "member-printer", Copies = 1 });
        await BusinessDataCache.Cache.UpdateCache<PrinterTicket>();
        var printer = server.Services.GetRequiredService<PrinterListener>();

        var scheme = await api.QueryMemberCardRechargeScheme(CardNo);
        // Recharges 500, paid 500, under the card's scheme, which gives 80 more and 50 points: the
        // balance becomes 200 + 500 + 80 = 780 and the points 500 + 50 = 550.
        var recharged = await api.MemberCardRecharge(new MemberCardRechargeRequest { TradeNo = "T1", CardNo = CardNo, RechargeAmount = 500, ActualAmount = 500, SchemeId = scheme.id, PayTypeNo = "01", PayTypeName = "现金" });
        Assert.Equal((80m, 50m, 780m, 550m), (recharged.GiftAmount, recharged.GiftPoint, recharged.AftAmount, recharged.AftPoint));
        // The recharge result is saved as a local order, and that order is what the print helper
        // prints.
        var order = await MemberBusiness.Instance.SaveCardRechargeOrder(recharged, 500, new PayMode { No = "01", Name = "现金" }, "");
        await PrintHelper.PrintVipRechargeTicket(PrintTicketEnum.会员卡充值, order);
        for (var i = 0; i < 100 && printer.Jobs.Count == 0; i++)
        {
            await Task.Delay(200);
        }
        // The pattern accepts amounts printed with or without .0 and any whitespace between the
        // fields.
        Assert.Matches(@"充值金额：500(\.0)?\s+赠送金额：80(\.0)?\s+充值后余额：780(\.0)?\s", Assert.Single(printer.Jobs));

        var record = Assert.Single((await api.MemberRechargeRecordList(1, 1, 10)).ListData);
        // totalChargeAmount is the recharge plus the gift: 500 + 80 = 580.
        Assert.Equal((recharged.VoucherNo, 580m), (record.voucherNo, record.totalChargeAmount));
        // Reversing takes back both the recharge and the gift: the balance returns to 200 and the
        // points to 500.
        var reversed = await api.MemberCardRechargeReverse(record.voucherNo, record.actualAmount, record.giftAmount, "01", "现金");
        Assert.Equal((200m, 500m), (reversed.AftAmount, reversed.AftPoint));
        // A second reverse of the same voucher is refused, and the record is gone from the list.
        await Assert.ThrowsAsync<MessageException>(() => api.MemberCardRechargeReverse(record.voucherNo, 500, 80, "01", "现金"));
        Assert.Empty((await api.MemberRechargeRecordList(1, 1, 10)).ListData);
    }

    [Fact]
    public async Task PointsAreAdjustedExchangedForAnAmountWithThePasswordAndForAGift()
    {
        await using var server = await StartAsync();
        var member = await MemberAsync();

        // Type 1 adds 100 to the seed 500, giving 600; type 2 taking 1000, more than the 600 held,
        // is refused.
        Assert.Equal(600, (await api.MemberPointAdjust(member.Id, "活动赠送", 1, 100)).TotalPoint);
        await Assert.ThrowsAsync<MessageException>(() => api.MemberPointAdjust(member.Id, "扣减", 2, 1000));

        // A wrong member password is refused with exactly 会员密码错误.
        var wrong = await Assert.ThrowsAsync<MessageException>(() => api.MemberGiftExchangeAmount(CardNo, "bad", 300, 3, "", 0));
        Assert.Equal("会员密码错误", wrong.Message);
        // Exchanging 300 points for 3 of stored value gives points 600 − 300 = 300 and a balance
        // of 200 + 3 = 203; the fields come back as strings.
        var exchanged = await api.MemberGiftExchangeAmount(CardNo, Password, 300, 3, "积分兑换储值", 0);
        Assert.Equal(("3", "300", "203", "300"), (exchanged.ShouldAmount, exchanged.ShouldPoint, exchanged.AftTotalAmount, exchanged.AftTotalPoint));

        var gifts = await api.QueryMemberGiftInfoList(member.Id);
        var cup = gifts.First(x => x.Name == "保温杯");
        // One cup leaves 100 of the 300 points, so it cost 200.
        var gift = await api.MemberGiftExchangeProduct(member.Id, Password, 0, [new GiftExchangeProduct { Id = cup.Id, Quantity = 1 }]);
        Assert.Equal("100", gift.AftTotalPoint);
        // The same exchange again is refused, so the stock falls by one, for the single exchange
        // that went through.
        await Assert.ThrowsAsync<MessageException>(() => api.MemberGiftExchangeProduct(member.Id, Password, 0, [new GiftExchangeProduct { Id = cup.Id, Quantity = 1 }]));
        Assert.Equal(cup.Stock - 1, (await api.QueryMemberGiftInfoList(member.Id)).First(x => x.Id == cup.Id).Stock);
    }

    [Fact]
    public async Task TimesCardIsRechargedByItsSchemeConsumedOnceAndRefunded()
    {
        await using var server = await StartAsync();
        var member = await MemberAsync();

        // Project 1 has exactly one times-count scheme; its quantities, price and valid days are
        // copied into the request.
        var scheme = Assert.Single(await api.QueryTimesCountRechargeScheme(member.Id, "1"));
        var recharged = await api.MemberTimesRecharge(new MemberRechargeTimesRequest
        {
            TradeNo = "T1", MemberId = member.Id, ProjectId = scheme.ProjectId, RechargeQuantity = scheme.RechargeQuantity, GiftQuantity = scheme.GiftQuantity,
            ActualAmount = scheme.Amount, SchemeId = scheme.Id, ValiditeDays = scheme.ValidDays.ToString(),
        });
        // Recharged and gift times together come to 12.
        Assert.Equal(12, recharged.TotalQuantity);

        var item = Assert.Single(await api.MemberTimesCountQuery(member.Id));
        // Consuming 1 leaves 12 − 1 = 11.
        var consumed = await api.MemberTimesConsume("T2", member.Id, "", [new MemberTimesConsumeItem { ProjectId = item.ProjectId, ConsumeQuantity = 1 }]);
        Assert.Equal(11, Assert.Single(consumed.ConsumeProjectList).AftQuantity);
        // The refund names the project by its ProjectNo and the count as text; 2 returned leaves
        // 11 − 2 = 9.
        var refunded = await api.MemberTimesRefund("T3", member.Id, "", [new AndroidBusiness.PrintEngine.VipTimesRefundItem { ItemNo = item.ProjectNo, CurrentTimesCount = "2" }]);
        Assert.Equal(9, Assert.Single(refunded.ConsumeProjectList).AftQuantity);
        // Asking for 10 of the 9 left is refused.
        await Assert.ThrowsAsync<MessageException>(() => api.MemberTimesConsume("T4", member.Id, "", [new MemberTimesConsumeItem { ProjectId = item.ProjectId, ConsumeQuantity = 10 }]));
    }

    [Fact]
    public async Task CardReportedLostIsExchangedForANewNumberWithTheChangedPasswordAndTheNewCardIsRefunded()
    {
        await using var server = await StartAsync();
        var member = await MemberAsync();

        // The old password must match: bad is refused, and 123456 is changed to 654321.
        await Assert.ThrowsAsync<MessageException>(() => api.MemberEditPassword(member, "bad", "654321"));
        await api.MemberEditPassword(member, Password, "654321");
        // Operation 3 puts the card in status 1, after which a recharge-scheme query on it is
        // refused with 该卡已挂失.
        Assert.Equal(1, (await api.MemberCardManager(CardNo, "654321", "3")).Status);
        var lost = await Assert.ThrowsAsync<MessageException>(() => api.QueryMemberCardRechargeScheme(CardNo));
        Assert.Equal("该卡已挂失", lost.Message);

        // The exchange checks the current password, so the old 123456 is refused; 654321 moves the
        // card to 80000009 with its balance of 200.
        await Assert.ThrowsAsync<MessageException>(() => api.MemberCardExchange(member.Id, Password, CardNo, "80000009"));
        var exchanged = await api.MemberCardExchange(member.Id, "654321", CardNo, "80000009");
        Assert.Equal(("80000009", 200m), (exchanged.CardNo, exchanged.TotalAmount));

        // Before the refund the check allows cancelling with 200 back; afterwards every card of
        // the member has status 2 and a zero balance, and the check reports 0.
        var check = await api.QueryMemberCardRefund("80000009");
        Assert.Equal((1, 200m), (check.IsCancel, check.RefundAmount));
        Assert.Equal(200, (await api.MemberCardRefund("80000009", "654321")).RefundAmount);
        var cards = (await MemberAsync()).CardList;
        Assert.All(cards, x => Assert.Equal((2, 0m), (x.Status, x.TotalAmount)));
        Assert.Equal(0, (await api.QueryMemberCardRefund("80000009")).IsCancel);
    }

    [Fact]
    public async Task GiftCardIsSoldAtItsPriceActivatedToItsFaceAmountAndNotSoldTwice()
    {
        await using var server = await StartAsync();

        // The seed gift card starts at status 0 and cannot be activated before it is sold.
        var card = await api.QueryGiftCardInfo("G0000002");
        Assert.Equal(0, card.Status);
        await Assert.ThrowsAsync<MessageException>(() => api.ActivateGiftCard(card.CardNo));
        // Builds a one-card cash sale; paid sets both the order total and its single payment.
        GiftCardSaleOrder Order(decimal paid) => new() { ClientId = "c1", TradeNo = "G1", Quantity = 1, PaidAmount = paid, Items = [card], Pays = [new() { No = "01", Name = "现金", PaidAmount = paid }] };
        // Paying 50 is refused, while the card's AdviceAmount is accepted, and only then does
        // activation go through.
        await Assert.ThrowsAsync<MessageException>(() => api.GiftCardSale(Order(50)));
        await api.GiftCardSale(Order(card.AdviceAmount));
        await api.ActivateGiftCard(card.CardNo);

        // The activated card, queried as 100002, shows status 2 with its face amount as its
        // balance.
        var active = await api.QueryGiftCardInfo("100002");
        Assert.Equal((2, card.FaceAmount), (active.Status, active.TotalAmount));
        // A card already sold cannot be sold a second time.
        await Assert.ThrowsAsync<MessageException>(() => api.GiftCardSale(Order(card.AdviceAmount)));
    }

    [Fact]
    public async Task PlusMembershipBoughtExtendsTheEndDateAddsPointsAndIsListed()
    {
        await using var server = await StartAsync();
        var member = await MemberAsync();

        // Takes the 30-day plus scheme; Order builds a cash payment of the given amount for it.
        var month = (await api.PlusMemberRechargeSchemeQuery(member.Id)).First(x => x.EffectiveDay == 30);
        PlusMemberRechargeOrder Order(decimal paid) => new()
        {
            ClientId = "p1", TradeNo = "P1", PlusProgrammeId = month.Id, PlusDetailId = month.DetailId, MemberId = member.Id, MemberName = member.Name,
            PaidAmount = paid, Pays = [new() { No = "01", Name = "现金", PaidAmount = paid }],
        };
        // Paying 1 is refused; paying the scheme's price goes through.
        await Assert.ThrowsAsync<MessageException>(() => api.PlusMemberRecharge(Order(1)));
        await api.PlusMemberRecharge(Order(month.Price));

        var bought = await MemberAsync();
        // The end date becomes today plus 30 days, and the points go from 500 to 520.
        Assert.Equal((DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"), 520m), (bought.PlusEndDateStr, bought.Point));
        // Store 001's plus pay flow for today lists exactly this purchase, at the scheme's price.
        var record = Assert.Single((await api.PayFlowRechargePlus("001", "", "", DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.ToString("yyyy-MM-dd"), 1, 20)).ListData);
        Assert.Equal(("P1", month.Price), (record.TradeNo, record.PaidAmount));
    }
}
