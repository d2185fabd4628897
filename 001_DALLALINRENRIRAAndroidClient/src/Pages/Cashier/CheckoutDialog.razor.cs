using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System.Runtime.CompilerServices;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class CheckoutDialog : BaseDialog<DialogResult>, IDisposable
    {
        bool _isCheckOutIng = false;
        object _lock = new object();

        bool _initFinished=false;

        /// <summary>
        /// Values step down by factors of ten (100, 10, 1) with None at 0, so they order from
        /// coarsest to finest. Renumbering them changes any comparison or cast that uses these
        /// numbers.
        /// </summary>
        public enum SmallChangeLessAmountEnum
        {
            None=0,
            lessTen=100,
            lessOne=10,
            lessCents=1
        }


        [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }
        [Parameter] public string PayModeNo { get; set; }
        [Parameter] public string InputValue { get; set; }

        [Parameter] public OrderObject orderObject { get; set; }

        bool isPrint;
        string _inputCode;
        string _inputPayModeNo;
        /// <summary>
        /// promotionTotal is static, so one value is shared by every CheckoutDialog instance and
        /// outlives a closed dialog. Creating a new dialog does not reset it.
        /// </summary>
        static decimal promotionTotal = 0;
        bool isAccepting;
        decimal numberCount = 0;
        bool enableTicketPrint;

        string scanPayNo,
               amountText;

        decimal receivedAmount, receivableAmount, changeAmount, unReceivedAmount, _oldPayAmount;
        

        bool _scaningFlag = false;
        bool checkState = false;
        int LastPayTickCount = 0;
        [Inject] BarcodeReader ScanBarcode { get; set; }

       
        string destoryOrderText, bargainText, discountText, gdText, cashBoxText, printText,remarkText,backText,compText;
        DALLALIN.RENRIRA.AndroidModel.DataModels.OrderItem selectedOrderItem;
        DALLALIN.RENRIRA.AndroidModel.Member member;
        DALLALIN.RENRIRA.AndroidModel.MemberCard defaultCard;
        List<DALLALIN.RENRIRA.AndroidModel.ElecCoupon> elecCoupons = new List<DALLALIN.RENRIRA.AndroidModel.ElecCoupon>();
        List<DALLALIN.RENRIRA.AndroidModel.PayMode> payModeList;
        BootstrapInput<string> inputAmount;

        StringBuilder _sbScanValue = new StringBuilder();
        /// <summary>
        /// Maps pay mode codes to display text. WXorALi_Code shares the ZFB text, so two codes show
        /// the same label and text cannot be mapped back to a single code. The initializer calls
        /// Add, so two codes with equal values would throw ArgumentException when the dialog is
        /// created.
        /// </summary>
        Dictionary<string, string> payTypeDic = new Dictionary<string, string>()
        {
            { StaticConfigModel.PayMode_code.ZFB_Code,PayModeText.ZFB},
            { StaticConfigModel.PayMode_code.WX_Code,PayModeText.WX},
            { StaticConfigModel.PayMode_code.HYK_Code,PayModeText.HYK},
            { StaticConfigModel.PayMode_code.XJZF_Code,PayModeText.XJZF},
            { StaticConfigModel.PayMode_code.ELECASH_Code,PayModeText.ELECASH},
            { StaticConfigModel.PayMode_code.YE_Code,PayModeText.YE},
            { StaticConfigModel.PayMode_code.WXorALi_Code,PayModeText.ZFB},
            { StaticConfigModel.PayMode_code.GIFTCARD_Code,PayModeText.GIFTCARD },
            { StaticConfigModel.PayMode_code.BANK_Code,PayModeText.BANK },
            { StaticConfigModel.PayMode_code.MEMBERINTEGRAL_Code, PayModeText.MEMBERINTEGRAL },
        };

        private Task Add(string chr) => Task.CompletedTask;

        List<DALLALIN.RENRIRA.AndroidModel.DataModels.HookKeyItem> hookKeyItems;
        DateTime lastInput;
        bool isExcuteFuncing;
        bool isPayExecuting;

        protected override bool EnabledShortcutKey => true;

        public void Dispose()
        {
        }
    }
}
