using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class GiftCardPayForm : BaseDialog<DialogResult>  ,IDisposable
    {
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

        public void Dispose()
        {
        }
    }
}
