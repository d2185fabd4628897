/*
 * Pays part of a sale with a gift card. Search looks up the card typed by number, rejects one
 * already used on the order, and suggests the smaller of payAmount and the card's total. Submit
 * checks the amount, calls the consume check and then the consume call, and passes the response to
 * OnAcceptClick before closing with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class GiftCardPayForm : BaseDialog<DialogResult>  ,IDisposable
    {
        /// <summary>
        /// Copied into payNoOri in OnInitialized.
        /// </summary>
        [Parameter] public string payNo { get; set; }

        /// <summary>
        /// cardList and usedCardList are separate lists supplied by the caller. Neither is created
        /// here, so either stays null if the parent does not pass it.
        /// </summary>
        [Parameter] public List<string> cardList { get; set; }
        [Parameter] public decimal payAmount { get; set; }
        [Parameter] public string busNo { get; set; }

        bool paying { get; set; }
        bool PaymentVerify =false;

        [Parameter] public List<string> usedCardList { get; set; }

        [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        bool oie = false;
        string payNoOri = "";
        bool isNp = false;
        int showIndex = 0;
        string currentPayText, payCodeText, pwdPlaceHoder, pwdText,payInfo, backColor;

        int index = 0;

        bool pwdIsDisable;
        PayMode CurrentPayMode;
        GiftCard giftCard;
        BootstrapInput<string> currentPayInput, payCodeInput;
        bool isErrorMsg = false;
        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// Starts as an empty string rather than null, so it can be compared before anything is
        /// selected.
        /// </summary>
        public string currentSelect { get; set; } = string.Empty;


        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The gift card pay mode is looked up once, when the form starts.
            CurrentPayMode = OrderBusiness.GetPayMode(BusinessConsts.PAYMODE_CODE_GIFTCARD, true);
            payNoOri = payNo;
            pwdPlaceHoder = "没有密码可不填";
        }

        /// <summary>
        /// 查询礼品卡（卡号或卡面号）：本单已用过的卡不能再用
        /// </summary>
        private async Task Search()
        {
            // Input is trimmed, and the previous card and message are cleared before the new
            // search.
            var keyword = payCodeText?.Trim();
            giftCard = null;
            payInfo = null;
            if (string.IsNullOrEmpty(keyword))
            {
                await AlertDialog.ShowErrorMessage("请输入礼品卡号");
                return;
            }
            var card = await Invoke(() => new MemberApi().QueryGiftCardInfo(keyword));
            if (card == null)
            {
                return;
            }
            // The used-card check is skipped when the parent passes no list.
            if (usedCardList != null && usedCardList.Contains(card.CardNo))
            {
                await AlertDialog.ShowErrorMessage("本单已用过这张礼品卡");
                return;
            }
            giftCard = card;
            // For example, payAmount 50 and card total 30 suggest "30.00".
            currentPayText = Math.Min(payAmount, card.TotalAmount).ToString("0.00");
        }

        /// <summary>
        /// 礼品卡支付：先校验（激活、有效期、余额）再扣卡余额，交回支付结果
        /// </summary>
        public override async Task Submit()
        {
            // Submit does nothing until a card has been found, or while a payment is in progress.
            if (giftCard == null || paying)
            {
                return;
            }
            var amount = decimal.TryParse(currentPayText, out var v) ? v : 0m;
            // The amount must be more than 0 and no more than payAmount; text that does not parse
            // counts as 0.
            if (amount <= 0m || amount > payAmount)
            {
                await AlertDialog.ShowErrorMessage($"支付金额须大于0且不大于{payAmount:0.00}");
                return;
            }
            paying = true;
            // An empty password makes both calls run in no-password mode.
            isNp = string.IsNullOrEmpty(pwdText);
            var api = new MemberApi();
            var response = await Invoke(async () =>
            {
                await api.GiftCardConsumeCheck(new GiftCardPayEntity { TradeNo = busNo, CardNo = giftCard.CardNo, IsNoPwd = isNp, Passwd = pwdText, TotalAmount = DecimalUtils.Yuan2FenToInt(amount) });
                // Only the consume response is returned. The check call's result is discarded, and
                // both calls get the amount converted by Yuan2FenToInt.
                return await api.GiftCardConsume(busNo, giftCard.CardNo, isNp, pwdText, DecimalUtils.Yuan2FenToInt(amount));
            });
            paying = false;
            if (response == null)
            {
                // A null response leaves the dialog open and shows the failure text.
                isErrorMsg = true;
                payInfo = "支付失败";
                return;
            }
            // The parent casts e.Data to GiftCardPayResponse, so the response object is passed as
            // it is.
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, response));
            await Close(DialogResult.Yes);
        }

        public void Dispose()
        {
        }
    }
}
