/*
 * Lets a member pay with points. OnInitialized reads the exchange rate, works out how much the
 * member's points can cover in whole cents, and sets the starting amount. OnAmountInput converts
 * each amount into the points it needs. Submit checks the amount and the points, calls
 * MemberPointPay twice, and passes the response to the parent.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class PointPayForm : BaseDialog<DialogResult>
    {
        string blanceText,amountText,rateText;
        decimal exchangeRate;
        string pointText,pwdText;

        List<LineSystemSet> systemSets;
        DALLALIN.RENRIRA.AndroidModel.Member member;
        /// <summary>
        /// null! only silences the nullable warning. The value is still null until the parent
        /// passes orderObject.
        /// </summary>
        [Parameter]public OrderObject orderObject { get; set; } = null!;
        /// <summary>
        /// blance defaults to 0 when the parent omits it.
        /// </summary>
        [Parameter] public decimal blance { get; set; } = 0;
        [Parameter] public EventCallback<TransparentEventArgs> OnAcceptButtonClick{get;set;}
        bool btnDisabled;

        BootstrapInput<string> pointInput, pwdInput;
        bool _isNp = false;

        protected override bool EnabledShortcutKey => true;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            member = orderObject.Member;
            systemSets = BusinessDataCache.Cache.SystemSetting;
            // A missing, unparseable, zero or negative setting gives a rate of 100.
            exchangeRate = decimal.TryParse(BusinessDataCache.Cache.GetLineSystemSet("member", "integralExchangeRate"), out var rate) && rate > 0m ? rate : 100m;
            rateText = $"{exchangeRate:0.##}积分抵1元";
            blanceText = (member?.Point ?? 0m).ToString("0");
            //积分能抵扣的整分金额与未收金额中的小的
            var max = Math.Floor((member?.Point ?? 0m) / exchangeRate * 100m) / 100m;
            // The starting amount is the smaller of the points' value and blance; 12.34 against 10
            // gives "10.00".
            OnAmountInput(Math.Min(max, blance).ToString("0.00"));
        }

        /// <summary>
        /// 抵扣金额变了，算出要用的积分（不足1积分的进一）
        /// </summary>
        private void OnAmountInput(string value)
        {
            amountText = value;
            var amount = decimal.TryParse(value, out var v) ? v : 0m;
            // Rounds up to whole points. For example, 12.345 at rate 100 is 1234.5, which needs
            // 1235 points.
            pointText = Math.Ceiling(amount * exchangeRate).ToString("0");
            btnDisabled = amount <= 0m;
        }

        /// <summary>
        /// 积分支付：先校验（积分、密码）再扣积分，交回支付结果
        /// </summary>
        public override async Task Submit()
        {
            var amount = decimal.TryParse(amountText, out var v) ? v : 0m;
            // pointText is always set by OnAmountInput in OnInitialized, so it holds digits here.
            var point = decimal.Parse(pointText);
            if (amount <= 0m || amount > blance)
            {
                await AlertDialog.ShowErrorMessage($"抵扣金额须大于0且不大于{blance:0.00}");
                return;
            }
            // Needs member to be set, which requires the order to carry a member.
            if (point > member.Point)
            {
                await AlertDialog.ShowErrorMessage($"积分不足：{member.Point:0}");
                return;
            }
            btnDisabled = true;
            var api = new MemberApi();
            // The card number sent is the default card's, otherwise the first card's, or null.
            var card = member.DefaultCard ?? member.CardList?.FirstOrDefault();
            var response = await Invoke(async () =>
            {
                await api.MemberPointPay(orderObject.TradeNo, member.Id, member.Mobile, card?.CardNo, _isNp, pwdText, DecimalUtils.Yuan2FenToInt(amount), (int)point, exchangeRate, true);
                // The first call carries an extra true argument and its result is discarded. Only
                // the second call's response is used.
                return await api.MemberPointPay(orderObject.TradeNo, member.Id, member.Mobile, card?.CardNo, _isNp, pwdText, DecimalUtils.Yuan2FenToInt(amount), (int)point, exchangeRate);
            });
            btnDisabled = false;
            if (response == null)
            {
                return;
            }
            // The local member's point balance is updated to the after-payment value from the
            // response.
            member.Point = response.AftPoint;
            await OnAcceptButtonClick.InvokeAsync(new TransparentEventArgs(this, response));
            await Close(DialogResult.Yes);
        }
    }
}
