using System.IO.Compression;
using Android.Runtime;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Client;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Newtonsoft.Json;
using StandIn.Server;
using VelviNix;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The member, online-pay and My-page jobs through the app's own services, as its start registers them, against the
/// server stand-in (seed member 13800000001: card 80000001, balance 200, points 120, password 123456).
/// </summary>
[Collection("api")]
public class SelvitiaMemberTests
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so each test gets its own server folder.
    /// This is why the upload test can expect exactly one zip under it.
    /// </summary>
    private readonly string _serverDir = Path.Combine(TestPlatform.DataDir, "member-server-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// The seed member's password "123456", encrypted the way the app sends passwords. It is
    /// compared by value, so changing the plain text here breaks every freeze, unfreeze and refund
    /// call below.
    /// </summary>
    private static readonly string Password = DesUtils.EncryptString("123456");

    /// <summary>
    /// The order matters: Service&lt;T&gt; only works once OnCreate has set the app's container,
    /// and the member services are called only after Login.
    /// </summary>
    private async Task<WebApplication> StartAsync()
    {
        // Reading TestPlatform.ApiPort runs TestPlatform's static setup, which points the app's
        // API environment variables at this port before OnCreate reads them.
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", _serverDir, Path.Combine(AppContext.BaseDirectory, "seed.json"));
        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await Service<CommonService>().Login(new LoginVModel { tenantId = "1001", userName = "admin", password = "123456" }, false);
        return server;
    }

    /// <summary>
    /// GetRequiredService throws rather than returning null, so a service the app's start fails to
    /// register fails the test here.
    /// </summary>
    private static T Service<T>() => IPlatformApplication.Current.Services.GetRequiredService<T>();

    /// <summary>
    /// The recharge page's request for the card's first scheme tier (100, gift 10 and 50 points), paid as the cashier desk pays it.
    /// </summary>
    private static async Task<MemberCardRechargeExtendRequest> SchemeRecharge(string cardNo, string payModeNo = "01")
    {
        var request = new MemberCardRechargeExtendRequest { cardNo = cardNo };
        // First() takes the first scheme the server lists for the card, and throws if the card has
        // none. The 100-plus-10-gift, 50-point tier that the totals below rely on must come first.
        request.OpenSchemeRecharge((await Service<MemberService>().MemberCardRechargeSchemeQuery(cardNo)).First());
        request.SetPayMode(new PayModeSimpleVModel { No = payModeNo });
        request.RefreshPayTradeNo();
        return request;
    }

    /// <summary>
    /// The scan-pay popup's online payment of a recharge with a typed pay code.
    /// </summary>
    private static async Task<(OnlinePayRequest pay, OnlinePayReponse<MemberFullVModel> result)> BarcodePay(string cardNo)
    {
        // The same scheme recharge, but with pay mode "99" instead of the default "01", before it
        // is handed to online payment.
        var request = await SchemeRecharge(cardNo, "99");
        // BusParam carries the whole recharge request as JSON inside the payment. When Pay reports
        // a business result, that result is the recharged member, as the MemberFullVModel type
        // argument expects.
        var pay = new OnlinePayRequest
        {
            BusType = PayBusType.会员卡充值,
            PayAmount = request.GetPayAmount(),
            PayBody = BusinessDefData.GetPayBody(PayBusType.会员卡充值),
            BatchId = request.GetBatchId(),
            BusParam = JsonConvert.SerializeObject(request),
            PayTradeNo = request.GetPayTradeNo(),
            AuthCode = "134567890123456789",
        };
        return (pay, await Service<OnlinePayService>().Pay<MemberFullVModel>(pay));
    }

    [Fact]
    public async Task MemberIsFoundByMobileOrCardWithBalanceAndPoints()
    {
        await using var server = await StartAsync();
        var members = Service<MemberService>();

        // The mobile number must match exactly one member. Its card then shows the seed balance
        // 200, points 120 and the level name.
        var found = Assert.Single((await members.MemberQuery(new MemberQueryRequest { keyword = "13800000001" })).list);
        Assert.Equal((200m, 120m, "普通卡"), (found.totalAmount, found.totalPoint, found.memberLevelName));
        // Searching by card number must return the same single member, so both keys lead to one
        // record.
        Assert.Equal(found.id, Assert.Single((await members.MemberQuery(new MemberQueryRequest { keyword = "80000001" })).list).id);
        // An unknown mobile gives an empty list from MemberQuery but null from
        // FullMemberGetByMobile. Callers must handle both shapes.
        Assert.Empty((await members.MemberQuery(new MemberQueryRequest { keyword = "13700000000" })).list);
        Assert.Null(await members.FullMemberGetByMobile("13700000000"));

        var full = await members.FullMemberGetByMemberId(found.id);
        Assert.Equal(("80000001", "储值卡"), (full.card.cardNo, full.card.cardTypeName));
        Assert.Equal(["爱喝饮料", "门店"], full.tags.Select(o => o.name));
    }

    [Fact]
    public async Task OpenedMemberIsFoundAgainAndGetsOneCardPerType()
    {
        await using var server = await StartAsync();
        var members = Service<MemberService>();

        // Opens a member with one type-1 card and the tag whose id is 2. The server issues the
        // card number, so only its presence is checked.
        var opened = await members.MemberOpen(
            new MemberVModel { name = "张三", mobile = "13900001234", memberTypeNo = "01", memberLevelId = 1, shopId = 1, password = Password },
            new MemberCardVModel { cardTypeId = 1 }, [new MemberTagVModel { id = 2 }]);
        Assert.False(string.IsNullOrEmpty(opened.card.cardNo));

        var again = await members.FullMemberGetByMobile("13900001234");
        Assert.Equal((opened.member.id, opened.card.cardNo), (again.member.id, again.card.cardNo));
        Assert.Equal("零食控", Assert.Single(again.tags).name);
        // A second open with an already-used mobile is refused with a message naming that number.
        var taken = await Assert.ThrowsAsync<MessageException>(() => members.MemberOpen(
            new MemberVModel { mobile = "13900001234", memberTypeNo = "01", memberLevelId = 1 }, new MemberCardVModel { cardTypeId = 1 }, []));
        Assert.Equal("手机号[13900001234]已是会员", taken.Message);

        // A member may hold one card of each type. A second type-1 card is refused, a type-2 card
        // is accepted, and the member then lists 2 cards.
        await Assert.ThrowsAsync<MessageException>(() => members.OpenNewCard(new MemberCardVModel { memberId = opened.member.id, cardTypeId = 1 }));
        var second = await members.OpenNewCard(new MemberCardVModel { memberId = opened.member.id, cardTypeId = 2 });
        Assert.Equal("积分卡", second.card.cardTypeName);
        Assert.Equal(2, (await members.CardListByMemberId(opened.member.id)).Count);
    }

    [Fact]
    public async Task FrozenCardRefusesRechargeUntilUnfrozen()
    {
        await using var server = await StartAsync();
        var members = Service<MemberService>();

        // Freezing checks the card password first. A wrong one is refused and leaves the card
        // unfrozen.
        var wrong = await Assert.ThrowsAsync<MessageException>(() => members.MemberCardManage(new() { cardNo = "80000001", cardPwd = DesUtils.EncryptString("000000"), sign = (int)CardManageType.冻结 }));
        Assert.Equal("密码错误", wrong.Message);
        await members.MemberCardManage(new() { cardNo = "80000001", cardPwd = Password, sign = (int)CardManageType.冻结 });

        var refused = await Assert.ThrowsAsync<MessageException>(async () => await members.MemberCardRecharge(await SchemeRecharge("80000001")));
        Assert.Equal("会员卡冻结，不能充值", refused.Message);
        // While frozen, a loss report on the card is refused as well.
        await Assert.ThrowsAsync<MessageException>(() => members.MemberCardManage(new() { cardNo = "80000001", cardPwd = Password, sign = (int)CardManageType.挂失 }));

        await members.MemberCardManage(new() { cardNo = "80000001", cardPwd = Password, sign = (int)CardManageType.解冻 });
        var recharged = await members.MemberCardRecharge(await SchemeRecharge("80000001"));
        // After unfreezing, the recharge books in full: balance 200 + 100 + 10 gift = 310, points
        // 120 + 50 = 170.
        Assert.Equal((310m, 170m), (recharged.card.totalAmount, recharged.member.totalPoint));
    }

    [Fact]
    public async Task BarcodePayRechargesTheSchemeAmountOnce()
    {
        await using var server = await StartAsync();
        var online = Service<OnlinePayService>();

        var (pay, paid) = await BarcodePay("80000001");
        // A successful barcode pay books the recharge in the same call, so no follow-up status
        // query is needed.
        Assert.True(paid.IsBusSuccess);
        Assert.False(paid.IsNeedQuery);
        Assert.Equal((310m, 170m), (paid.BusResult.card.totalAmount, paid.BusResult.member.totalPoint));

        // The payment ledger records the 100 actually paid, not the 110 credited with the gift.
        var ledger = await online.VelviNixQuery(pay.LORRATECMerchantCode, pay.BusType, pay.PayTradeNo);
        Assert.Equal((OrderStaus.Confirm, 100m), (ledger.Status, ledger.Amount));
        // Replaying the confirmed status leaves the balance at 310. The recharge is booked once,
        // not once per status update.
        var again = await online.UpdateOnlinePayStatus<MemberFullVModel>(ledger);
        Assert.Equal(310m, again.BusResult.card.totalAmount);
        Assert.Empty((await online.QueryUnfinishedOnlinePay(new OnlinePayQueryRequest { busType = pay.BusType, batchId = pay.BatchId })).list);
    }

    [Fact]
    public async Task PaymentTheServerCannotBookWaitsForManualVerify()
    {
        await using var server = await StartAsync();
        var members = Service<MemberService>();
        var online = Service<OnlinePayService>();
        await members.MemberCardManage(new() { cardNo = "80000001", cardPwd = Password, sign = (int)CardManageType.冻结 });

        // With the card frozen, the money is taken but the recharge is refused. The payment stays
        // on the unfinished list for manual verification.
        var (pay, paid) = await BarcodePay("80000001");
        Assert.True(paid.IsPaySuccess);
        Assert.False(paid.IsBusSuccess);
        Assert.Equal("会员卡冻结，不能充值", paid.ErrMsg);
        var waiting = Assert.Single((await online.QueryUnfinishedOnlinePay(new OnlinePayQueryRequest { busType = pay.BusType, batchId = pay.BatchId })).list);

        await members.MemberCardManage(new() { cardNo = "80000001", cardPwd = Password, sign = (int)CardManageType.解冻 });
        // After unfreezing, querying the ledger and feeding its status back books the recharge
        // (310) and clears the unfinished list.
        var verified = await online.UpdateOnlinePayStatus<MemberFullVModel>(await online.VelviNixQuery(waiting.lorratecMerchantCode, waiting.busType, waiting.payTradeNo));
        Assert.True(verified.IsBusSuccess);
        Assert.Equal(310m, verified.BusResult.card.totalAmount);
        Assert.Empty((await online.QueryUnfinishedOnlinePay(new OnlinePayQueryRequest { busType = pay.BusType, batchId = pay.BatchId })).list);

        // The manual-verify list labels a top-up row as 充值 and a retail sale's pay as 支付.
        var row = new SelectManualPayVerifyItemComp();
        Assert.Equal("充值", row.AmountTitle(waiting));
        Assert.Equal("支付", row.AmountTitle(new() { busType = PayBusType.Retail }));
    }

    [Fact]
    public async Task RefundPaysBackThePrincipalWithTheChangedPassword()
    {
        await using var server = await StartAsync();
        var members = Service<MemberService>();
        // Recharges first, so the card holds 310, of which 10 is gift.
        var recharged = await members.MemberCardRecharge(await SchemeRecharge("80000001"));
        var newPassword = DesUtils.EncryptString("654321");

        // Passing the new password as the old one is refused. Only the current password, Password,
        // can change it.
        var oldWrong = await Assert.ThrowsAsync<MessageException>(() => members.MemberUpdatePassword(recharged.member.id, newPassword, newPassword));
        Assert.Equal("原密码错误", oldWrong.Message);
        await members.MemberUpdatePassword(recharged.member.id, Password, newPassword);

        var info = await members.MemberCardRefundInfoGet(recharged.card.id);
        // Of the 310 balance, 300 is refundable: the 200 seed balance plus the 100 paid, without
        // the 10 gift.
        Assert.Equal((1, 300m, 300m), (info.isCancel, info.globalAmount, info.refundAmount));
        // After the change, the old password no longer authorises a refund.
        await Assert.ThrowsAsync<MessageException>(() => members.MemberCardRefund(new() { cardNo = "80000001", password = Password }));
        var refund = await members.MemberCardRefund(new() { cardNo = "80000001", password = newPassword });
        Assert.Equal((310m, 300m), (refund.totalAmount, refund.refundAmount));

        // The refund removes the card from the member and leaves the member's total amount at 0.
        Assert.Empty(await members.CardListByMemberId(recharged.member.id));
        Assert.Equal(0m, (await members.FullMemberGetByMemberId(recharged.member.id)).member.totalAmount);
    }

    [Fact]
    public async Task VersionCheckOffersTheNewerVersionForDownload()
    {
        await using var server = await StartAsync();

        var version = await Service<CommonService>().GetNewVersion();
        Assert.Equal((0, "1.0.1"), (version.hasNew, version.newVersionNum));
        // Downloads from the URL the version check returned. The saved file must match the release
        // package shipped with the tests byte for byte.
        var (success, file, _) = await Service<FileService>().DownloadAsync(version.downloadUrl, "update.apk", null);
        Assert.True(success);
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "release", "selvitia-1.0.1.apk")), File.ReadAllBytes(file));
    }

    [Fact]
    public async Task LogUploadSendsTheLogFilesOnce()
    {
        await using var server = await StartAsync();
        var common = Service<CommonService>();
        // Writes a log line so that there is at least one log file to upload.
        await LogUtil.Info("log upload");
        var logs = LogUtil.GetAllFile();

        await common.LogUpload(logs);
        // The upload lands as one zip somewhere under this test's own server folder.
        var zip = Assert.Single(Directory.GetFiles(Path.Combine(_serverDir, "selvitia", "files", "normal"), "*.zip", SearchOption.AllDirectories));
        using (var archive = ZipFile.OpenRead(zip))
        {
            // The zip holds exactly the uploaded log files, compared by name in any order.
            Assert.Equal(logs.Select(o => o.Name).Order(), archive.Entries.Select(o => o.Name).Order());
        }
        // The same files cannot be uploaded a second time.
        var again = await Assert.ThrowsAsync<MessageException>(() => common.LogUpload(logs));
        Assert.Equal("日志不能重复上传", again.Message);
    }
}
