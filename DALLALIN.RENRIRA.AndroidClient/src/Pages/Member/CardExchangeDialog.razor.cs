/*
 * Moves a member card's balance to a new card number. Submit trims the entered number and calls
 * the exchange API with the member id, the password (empty if none), the old card number and the
 * new one. It builds a replacement MemberCard from the response and the old card's type, prints
 * the exchange ticket, hands the card to CardChanged and then closes with Yes. Because of that
 * order, the caller receives the new card before the dialog closes.
 */
using BootstrapBlazor.Components;
using Button = BootstrapBlazor.Components.Button;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    public partial class CardExchangeDialog : DALLALIN.RENRIRA.AndroidClient.Shared.BaseDialog<DialogResult>
    {
        bool showPasswordKeyboard;

        string password;

        string Value { get; set; }
        string newCardNo;

        Button btnSubmit;

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }

        [Parameter]
        public EventCallback<DALLALIN.RENRIRA.AndroidModel.MemberCard> CardChanged { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            showPasswordKeyboard = true;
        }

        /// <summary>
        /// 换卡：旧卡余额转到新卡号，交回新卡，打印换卡小票
        /// </summary>
        public override async Task Submit()
        {
            // Trimming turns an entry of only spaces into an empty string, which is rejected
            // below; Value keeps the trimmed number that is sent to the API.
            Value = newCardNo?.Trim();
            if (string.IsNullOrEmpty(Value))
            {
                await AlertDialog.ShowErrorMessage("请输入新卡号");
                return;
            }
            var response = await Invoke(() => new MemberApi().MemberCardExchange(Member.Id, password ?? "", Card.CardNo, Value));
            // A null response ends Submit with the dialog still open and nothing printed, so the
            // operator can try again.
            if (response == null)
            {
                return;
            }
            // The card type is copied from the old card, while the number, face number and
            // balances come from the response.
            var card = new DALLALIN.RENRIRA.AndroidModel.MemberCard
            {
                CardNo = response.CardNo,
                CardFaceNo = response.FaceNo,
                CardTypeId = Card.CardTypeId,
                CardTypeName = Card.CardTypeName,
                TotalAmount = response.TotalAmount,
                GiftAmount = response.GiftAmount,
            };
            await PrintHelper.PrintVipCardExchange(PrintTicketEnum.会员卡换卡, Member, response.CardNo, response.TotalAmount.ToString("0.00"));
            await CardChanged.InvokeAsync(card);
            await Close(DialogResult.Yes);
        }
    }
}
