/*
 * Refunds and cancels a member card. Submit calls the refund API with the card number and
 * password. On a non-null response it records a local CardAccountDestory row for the current shift
 * with the returned refund amount and a pay type, then prints the refund ticket and closes with
 * Yes. A null response stops before anything is written locally or printed.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{

    public partial class CardRefundDialog : DALLALIN.RENRIRA.AndroidClient.Shared.BaseDialog<DialogResult>
    {
        // 密码
        string password;


        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }


        /// <summary>
        /// Result of the card-cancel check, handed in by the caller alongside Member and Card.
        /// </summary>
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.VModels.Api.MemberCardCancelCheckResponse Data { get; set; }

        /// <summary>
        /// 退卡：服务端退还余额、卡作废；本机记下现金退款（交班扣减），打印退卡小票
        /// </summary>
        public override async Task Submit()
        {
            var response = await Invoke(() => new MemberApi().MemberCardRefund(Card.CardNo, password ?? ""));
            if (response == null)
            {
                return;
            }
            // Looks up the cached pay type numbered 01; if the cache or that entry is missing, the
            // row still gets 01 and the name 现金.
            var cash = BusinessDataCache.Cache.PayTypes?.FirstOrDefault(x => x.No == "01");
            await MemberBusiness.Instance.Insert(new CardAccountDestory
            {
                Id = MemberBusiness.Instance.GenerateId().ToString(),
                ShiftId = BusinessConsts.Shift?.Id,
                CardNo = Card.CardNo,
                Status = 1,
                RefundMoney = response.RefundAmount,
                PayNo = cash?.No ?? "01",
                PayName = cash?.Name ?? "现金",
            });
            // Printing runs after the awaited insert, so the local record already exists if
            // printing throws.
            await PrintHelper.PrintVipCardRefund(PrintTicketEnum.会员卡退卡, Member, Card.CardNo, response.RefundAmount.ToString("0.00"));
            await Close(DialogResult.Yes);
        }
    }
}
