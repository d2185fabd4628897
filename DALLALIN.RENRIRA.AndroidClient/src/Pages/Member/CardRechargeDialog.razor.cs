/*
 * Recharges one member card. On start it generates one trade number, busNo, for the dialog's
 * lifetime and fetches the card's recharge scheme. Each amount change recomputes the gift amount
 * and points from the scheme tiers. Submit validates the input. For barcode payment modes it first
 * collects payment through a scan-pay dialog, whose callback hands back the result. It then sends
 * the recharge, saves the order locally, marks any online payment as quoted, prints and closes.
 * busNo ties the scan payment, the recharge request, the saved order and the payment-log update
 * together.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidModel.VModels;

#pragma warning disable BL0007
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 充值会员卡
    /// </summary>
    public partial class CardRechargeDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// Set only through SetAmount, which also recomputes giftAmount and giftPoint from the
        /// scheme.
        /// </summary>
        private decimal rechargeAmount = 0;

        private decimal giftAmount = 0;

        private decimal giftPoint = 0;

        private PayMode? payMode;
        /// <summary>
        /// The first tag is 0.00, so a zero amount is offered alongside the preset values.
        /// </summary>
        private List<decimal> amountTags = new List<decimal>() { 0.00M, 500.00M, 1000.00M, 2000.00M, 3000.00M, 4000.00M, 5000.00M, 8000.00M, 10000.00M };

        private bool inputPcFlag = true;

        /// <summary>
        /// The gift amount is added to the recharge, but giftPoint is not. A recharge of 1000 with
        /// a gift of 200 gives 1200.
        /// </summary>
        private decimal TotalAmount
        {
            get => rechargeAmount + giftAmount;
        }

        private Worker? worker = null;

        /// <summary>
        /// When true, no payment mode is required, the scan-pay step is skipped, and ActualAmount
        /// is sent as 0.
        /// </summary>
        private bool freeFlag = false;
        private string? description = null;

        /// <summary>
        /// 可用的付款方式
        /// </summary>
        List<PayMode> payModes = new List<PayMode>();

        private string rechargeSchemeDesc = string.Empty;
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = default!;
        [Parameter]
        public MemberCard Card { get; set; } = default!;
        /// <summary>
        /// Defaults to an empty AuthVModel, so Auth is not null unless a caller passes null.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public AuthVModel Auth { get; set; } = new AuthVModel();
        List<ElecCoupon>? couponList = new List<ElecCoupon>();
        MemberCardRechargeSchemeResponse? scheme = null;
        /// <summary>
        /// Created once in OnInitializedAsync. Every Submit attempt in the same dialog therefore
        /// reuses the same trade number for the scan payment, the request and the pay-log update.
        /// </summary>
        private string busNo = default!;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            payModes = MemberData.GetRechargePayModes();
            payMode = payModes.FirstOrDefault();
            busNo = MemberBusiness.Instance.NewTradeNo();
            // Card must be passed in, because its CardNo is read here without a check.
            scheme = await Invoke(() => new MemberApi().QueryMemberCardRechargeScheme(Card.CardNo));
            // The scheme description is shown only when the scheme has a non-empty name.
            if (scheme != null && !string.IsNullOrEmpty(scheme.name))
            {
                rechargeSchemeDesc = $"{scheme.name}：{scheme.description}";
            }
        }

        /// <summary>
        /// 充值金额变了，按方案重算赠送金额与积分（起始金额不超过充值金额的最高一档）
        /// </summary>
        private void SetAmount(decimal amount)
        {
            rechargeAmount = amount;
            // Picks the tier with the highest start amount not above the amount. With tiers
            // starting at 500 and 1000, 800 picks the 500 tier, 1200 picks the 1000 tier, and 300
            // matches none. A missing scheme, missing tier list or no match all give 0 gift amount
            // and 0 gift points.
            var detail = scheme?.detailList?.Where(x => x.startAmount <= amount).OrderByDescending(x => x.startAmount).FirstOrDefault();
            giftAmount = detail?.giftAmountValue ?? 0;
            giftPoint = detail?.giftPointValue ?? 0;
        }

        private async Task SelectWorker()
        {
            // The current worker is passed in as the preselection, and the returned value replaces
            // it.
            worker = await SelectWorkerDialogComp.Show(AlertDialog, "选择营业员", 1, worker);
        }

        /// <summary>
        /// 充值：服务端按方案入账，本机保存充值单（交班汇总），打印充值小票
        /// </summary>
        public override async Task Submit()
        {
            // Zero, including the 0.00 tag, and negative amounts are rejected.
            if (rechargeAmount <= 0)
            {
                await AlertDialog.ShowErrorMessage("请输入充值金额");
                return;
            }
            if (payMode == null && !freeFlag)
            {
                await AlertDialog.ShowErrorMessage("请选择付款方式");
                return;
            }
            //付款码支付的先收款（扫码支付），收到后再充值
            ScanPayResult scanPay = null;
            // payMode is non-null here, because the earlier check already returned when it was
            // null and freeFlag was false.
            if (!freeFlag && OnLinePayLogBusiness.IsBarcodePayMode(payMode.No))
            {
                // The dialog is awaited; scanPay is set only when the success callback runs.
                await AlertDialog.ShowDialog<ScanPayDialogComp, DialogResult>(new DialogCompOption()
                {
                    Title = "扫码支付",
                    ComponentParamters = new Dictionary<string, object>()
                    {
                        { nameof(ScanPayDialogComp.BusType), OnLinePayBusTypeEnum.Org },
                        { nameof(ScanPayDialogComp.BusNo), busNo },
                        { nameof(ScanPayDialogComp.PayAmount), rechargeAmount },
                        { nameof(ScanPayDialogComp.OnPaySuccessCallback), new Func<ScanPayResult, Task<OnlinePayQuoteVModel>>(r =>
                            {
                                scanPay = r;
                                // The callback answers with a quote that links the online pay log
                                // to busNo and the pay number.
                                return Task.FromResult(new OnlinePayQuoteVModel() { OnlinePayLogId = r.OnlinePayLogId, QuoteTradeNo = busNo, QuotePayNo = r.PayNo });
                            }) },
                    }
                });
                // Closing the scan dialog without a successful payment ends Submit before anything
                // is sent.
                if (scanPay == null)
                {
                    return;
                }
                // The request records the payment mode reported by the scan result, not the one
                // selected before.
                payMode = scanPay.PayMode;
            }
            var request = new MemberCardRechargeRequest
            {
                TradeNo = busNo,
                CardNo = Card.CardNo,
                RechargeAmount = rechargeAmount,
                ActualAmount = freeFlag ? 0 : rechargeAmount,
                GiftAmount = giftAmount,
                GiftPoint = giftPoint,
                FreeFlag = freeFlag ? 1 : 0,
                PayTypeNo = payMode?.No,
                PayTypeName = payMode?.Name,
                SchemeId = scheme?.id,
                Description = description,
                SalesCode = worker?.No,
                SalesName = worker?.Name,
            };
            // The loading message covers the whole server call; a null result returns before any
            // local save or print.
            var response = await InvokeInLoading(() => Invoke(() => new MemberApi().MemberCardRecharge(request)), "充值中...");
            if (response == null)
            {
                return;
            }
            // Fills in busNo when the server response carries no trade number.
            response.TradeNo ??= busNo;
            var order = await MemberBusiness.Instance.SaveCardRechargeOrder(response, request.ActualAmount, payMode, description);
            if (scanPay != null)
            {
                // Runs only for scan payments, marking that pay log as quoted against busNo.
                await OnLinePayLogBusiness.Instance.UpdatePayLogQuoteStatus(scanPay.PayNo, scanPay.ThirdPayNo, OnlinePayQuoteStatusEnum.Quoted, busNo, scanPay.PayNo);
            }
            await PrintHelper.PrintVipRechargeTicket(PrintTicketEnum.会员卡充值, order);
            await Close(DialogResult.Yes);
        }
    }
}
#pragma warning restore BL0007
