/*
 * Runs the payment step of a sale for one order. Initialization loads the front-end pay modes and
 * starts the checkout. Each payment is checked in OnPayMode and sent by Pay to a child dialog, and
 * that dialog's callback records an OrderPay through orderBusiness.AddPay. After every change,
 * RefreshAmounts re-reads the totals from the order, and once nothing is unreceived, Finish saves
 * the order, notifies the parent and closes. The flags isPayExecuting, _isCheckOutIng and
 * _childOpen stop a second payment, a barcode scan or a second finish from starting while one is
 * already running.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Runtime.CompilerServices;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class CheckoutDialog : BaseDialog<DialogResult>, IDisposable
    {
        /// <summary>
        /// Set only inside Finish while the order is being saved. OnPayMode, OnScanCompleted, Back
        /// and a nested Finish all return at once while it is true.
        /// </summary>
        bool _isCheckOutIng = false;
        object _lock = new object();

        /// <summary>
        /// Set as the last step of OnInitializedAsync. OnAfterRenderAsync checks it before starting
        /// the preset pay mode, so payModeList and the amounts are loaded by then.
        /// </summary>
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
        /// <summary>
        /// Code of a pay mode to start automatically after the first render. A code that is not in
        /// payModeList is ignored.
        /// </summary>
        [Parameter] public string PayModeNo { get; set; }
        /// <summary>
        /// Starting text for the amount box. When this is null or empty, the box starts with the
        /// unreceived amount.
        /// </summary>
        [Parameter] public string InputValue { get; set; }

        /// <summary>
        /// The order being paid. OnInitializedAsync dereferences it straight away, so the parent
        /// must supply it.
        /// </summary>
        [Parameter] public OrderObject orderObject { get; set; }

        /// <summary>
        /// Starts from the ticketPrintEnable setting and is passed to FinishOrder as the print
        /// flag.
        /// </summary>
        bool isPrint;
        string _inputCode;
        string _inputPayModeNo;
        /// <summary>
        /// promotionTotal is static, so one value is shared by every CheckoutDialog instance and
        /// outlives a closed dialog. Creating a new dialog does not reset it.
        /// </summary>
        static decimal promotionTotal = 0;
        bool isAccepting;
        /// <summary>
        /// Holds the number of item lines, not the quantity; RefreshAmounts copies it from
        /// orderObject.Items.Count.
        /// </summary>
        decimal numberCount = 0;
        bool enableTicketPrint;

        string scanPayNo,
               amountText;

        /// <summary>
        /// All but _oldPayAmount are rewritten from orderObject by RefreshAmounts. _oldPayAmount
        /// keeps the amount most recently passed to Pay.
        /// </summary>
        decimal receivedAmount, receivableAmount, changeAmount, unReceivedAmount, _oldPayAmount;
        

        bool _scaningFlag = false;
        bool checkState = false;
        int LastPayTickCount = 0;
        /// <summary>
        /// Injected scanner reader. OnInitialized sends key input to its ReadKeys and subscribes to
        /// OnScanCompleted, and Dispose removes that subscription.
        /// </summary>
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

        /// <summary>
        /// Taken from OrderBusiness.Instance once, when the dialog is created; every pay, maling
        /// and finish call goes through it.
        /// </summary>
        OrderBusiness orderBusiness = OrderBusiness.Instance;

        /// <summary>
        /// 会员找零时存入零钱的部分
        /// </summary>
        SmallChangeLessAmountEnum smallChangeLess = SmallChangeLessAmountEnum.None;

        /// <summary>
        /// 打开了支付弹窗（扫码枪的输入交给它）
        /// </summary>
        bool _childOpen;

        /// <summary>
        /// 扫码枪的输入交给本弹窗：扫到付款码直接付款码支付
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Key input from KeyService goes to the scanner reader, so a finished scan raises
            // OnScanCompleted on this dialog.
            KeyService.RegisterKeyInputCallback(this, ScanBarcode.ReadKeys);
            // Paired with the unsubscribe in Dispose. Without it, a closed dialog would still
            // react to scans.
            ScanBarcode.OnScanCompleted += OnScanCompleted;
        }

        /// <summary>
        /// 开始结账：订单带上交易号，按规则抹零；支付方式为前台可用的（抹零除外）
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            destoryOrderText = "清除支付";
            cashBoxText = "开钱箱";
            printText = "打印小票";
            remarkText = "备注";
            backText = "返回";
            compText = "完成";
            // Keeps modes with FrontFlag 1 and DeleteFlag 0, drops the maling code, and sorts by
            // OrderNo. A null cache gives an empty list, so Submit and the preset pay mode then
            // find nothing.
            payModeList = (BusinessDataCache.Cache.PayTypes ?? new List<PayMode>())
                .FindAll(x => x.FrontFlag == 1 && x.DeleteFlag == 0 && x.No != BusinessConsts.PAYMODE_CODE_MALING)
                .OrderBy(x => x.OrderNo).ToList();
            enableTicketPrint = BusinessDataCache.Cache.GlobalConfigBoolValue("ticketPrintEnable", true);
            isPrint = enableTicketPrint;
            member = orderObject.Member;
            // Uses the member's DefaultCard, otherwise the first card in CardList. With no member,
            // the card is null.
            defaultCard = member?.DefaultCard ?? member?.CardList?.FirstOrDefault();
            // Runs before RefreshAmounts, so the first totals shown already include what the
            // checkout set on the order.
            await Invoke(async () => { await orderBusiness.BeginCheckout(orderObject); return true; });
            RefreshAmounts();
            // For example, with InputValue empty and 35.5 unreceived, the box shows "35.50".
            amountText = string.IsNullOrEmpty(InputValue) ? unReceivedAmount.ToString("0.00") : InputValue;
            _initFinished = true;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender && _initFinished && !string.IsNullOrEmpty(PayModeNo))
            {
                var mode = payModeList.Find(x => x.No == PayModeNo);
                if (mode != null)
                {
                    await OnPayMode(mode);
                }
            }
        }

        /// <summary>
        /// 应收、已收（不含抹零）、未收、找零
        /// </summary>
        private void RefreshAmounts()
        {
            receivableAmount = orderObject.ReceivableAmount;
            // Maling entries are left out. Cash of 50 plus a maling pay of 0.5 gives
            // receivedAmount 50.
            receivedAmount = orderObject.Pays.FindAll(x => x.No != BusinessConsts.PAYMODE_CODE_MALING).Sum(x => x.PaidAmount);
            // Clamped at zero, so an overpaid order shows 0 unreceived and never a negative
            // amount.
            unReceivedAmount = Math.Max(OrderBusiness.UnReceivedAmount(orderObject), 0m);
            // Change is summed over every pay; cash is normally the only one that has change.
            changeAmount = orderObject.Pays.Sum(x => x.ChangeAmount);
            numberCount = orderObject.Items.Count;
        }

        /// <summary>
        /// 回车：按输入的金额现金支付
        /// </summary>
        public override Task Submit()
        {
            // Enter pays the typed amount in cash. If cash is not a front-end mode, Enter does
            // nothing.
            var cash = payModeList.Find(x => x.No == BusinessConsts.PAYMODE_CODE_CASH);
            return cash == null ? Task.CompletedTask : OnPayMode(cash);
        }

        /// <summary>
        /// 按一种支付方式付输入的金额（不大于未收金额，现金可多收找零）；收足后完成订单
        /// </summary>
        private async Task OnPayMode(PayMode mode)
        {
            // Any payment or finish already running makes this call return at once, so a repeated
            // Enter or click cannot start a second payment.
            if (isPayExecuting || _isCheckOutIng)
            {
                return;
            }
            isPayExecuting = true;
            // While this is true, OnScanCompleted ignores scans, so the scanner's input goes to
            // the child dialog that is open.
            _childOpen = true;
            try
            {
                RefreshAmounts();
                // The order is already fully covered, so this goes straight to Finish. The finally
                // block still clears both flags afterwards.
                if (unReceivedAmount <= 0m)
                {
                    await Finish();
                    return;
                }
                // Text that does not parse counts as 0 and gets the "enter an amount" error.
                var amount = decimal.TryParse(amountText, out var value) ? value : 0m;
                if (amount <= 0m)
                {
                    await AlertDialog.ShowErrorMessage("请输入支付金额");
                    return;
                }
                // Only cash may be more than the unreceived amount. With 38 unreceived, cash 50
                // passes this check, but a bank payment of 50 is rejected.
                if (mode.No != BusinessConsts.PAYMODE_CODE_CASH && amount > unReceivedAmount)
                {
                    await AlertDialog.ShowErrorMessage($"支付金额不能大于未收金额{unReceivedAmount:0.00}");
                    return;
                }
                //只有现金抹零时，其它支付方式付实际金额
                if (mode.No != BusinessConsts.PAYMODE_CODE_CASH && orderObject.MalingAmount != 0m && BusinessDataCache.Cache.PayRealAmount())
                {
                    // With PayRealAmount configured and maling on the order, a non-cash payment
                    // sets maling back to 0 and re-reads the totals. The unreceived amount then
                    // rises to the unrounded sum before the cap below is applied.
                    orderBusiness.SetMaling(orderObject, 0m);
                    RefreshAmounts();
                }
                // Caps what goes to Pay. With 50 typed and 38 unreceived, Pay gets 38.
                var payAmount = Math.Min(amount, unReceivedAmount);
                _oldPayAmount = payAmount;
                await Pay(mode, payAmount);
                RefreshAmounts();
                amountText = unReceivedAmount.ToString("0.00");
                // Runs after every attempt, including one whose child dialog was closed without
                // paying.
                orderBusiness.WritePowerOffOrderFile(orderObject.Id, orderObject);
            }
            finally
            {
                // The finally block clears the flags even after an early return or an exception,
                // so the dialog never stays locked.
                isPayExecuting = false;
                _childOpen = false;
            }
            StateHasChanged();
            // Runs only after the flags are cleared. It finishes the order only when there is at
            // least one non-maling pay, so an order covered by maling alone is not finished here.
            if (unReceivedAmount <= 0m && orderObject.Pays.Exists(x => x.No != BusinessConsts.PAYMODE_CODE_MALING))
            {
                await Finish();
            }
        }

        /// <summary>
        /// 打开支付方式对应的支付弹窗（会员卡、礼品卡、积分、零钱、电子券、付款码），银行卡等直接记支付
        /// </summary>
        private async Task Pay(PayMode mode, decimal payAmount)
        {
            // The child dialogs record their pays through their callbacks. Only the default branch
            // calls AddPay directly.
            switch (mode.No)
            {
                case BusinessConsts.PAYMODE_CODE_CASH:
                    await ShowPayDialog<CashPayDialogComp>("现金", new Dictionary<string, object>()
                    {
                        { nameof(CashPayDialogComp.PayAmount), payAmount },
                        { nameof(CashPayDialogComp.OnSuccess), new Func<decimal, Task>(actual => { orderBusiness.AddPay(orderObject, mode, payAmount, actual); return Task.CompletedTask; }) },
                    });
                    break;
                case BusinessConsts.PAYMODE_CODE_CARD:
                    await ShowPayDialog<CardPayDialogComp>("储值卡支付", new Dictionary<string, object>()
                    {
                        { nameof(CardPayDialogComp.Member), member },
                        { nameof(CardPayDialogComp.Card), defaultCard },
                        { nameof(CardPayDialogComp.BusType), OnLinePayBusTypeEnum.销售 },
                        { nameof(CardPayDialogComp.BusNo), orderObject.TradeNo },
                        { nameof(CardPayDialogComp.PayAmount), payAmount },
                        { nameof(CardPayDialogComp.UnReceivedAmount), unReceivedAmount },
                        { nameof(CardPayDialogComp.UsedCardNos), orderObject.Pays.FindAll(x => x.No == mode.No).Select(x => x.CardNo).ToList() },
                        { nameof(CardPayDialogComp.Order), orderObject },
                        { nameof(CardPayDialogComp.OnPaySuccessCallback), new Func<ScanPayResult, Task<OnlinePayQuoteVModel>>(OnCardPaySuccess) },
                        { nameof(CardPayDialogComp.OnApplyMemberCallback), new Func<DALLALIN.RENRIRA.AndroidModel.Member, Task>(m => { SetMember(m); return Task.CompletedTask; }) },
                    });
                    break;
                case BusinessConsts.PAYMODE_CODE_GIFTCARD:
                    await ShowPayDialog<GiftCardPayForm>("礼品卡支付", new Dictionary<string, object>()
                    {
                        { nameof(GiftCardPayForm.payAmount), payAmount },
                        { nameof(GiftCardPayForm.busNo), orderObject.TradeNo },
                        { nameof(GiftCardPayForm.usedCardList), orderObject.Pays.FindAll(x => x.No == mode.No).Select(x => x.CardNo).ToList() },
                        { nameof(GiftCardPayForm.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e =>
                            {
                                var response = (GiftCardPayResponse)e.Data;
                                // The gift card response's TotalAmount is used as both the paid
                                // and the received amount.
                                orderBusiness.AddPay(orderObject, mode, response.TotalAmount, response.TotalAmount, p =>
                                {
                                    p.CardNo = response.CardNo;
                                    p.CardFaceNo = response.SurfaceNo;
                                    p.VoucherNo = response.VoucherNo;
                                    p.CardPreAmount = response.PreAmount;
                                    p.CardAftAmount = response.AftAmount;
                                    // Negative, because the card balance goes down by the amount
                                    // paid.
                                    p.CardChangeAmount = -response.TotalAmount;
                                });
                            }) },
                    });
                    break;
                case BusinessConsts.PAYMODE_CODE_POINTPAY:
                    // RequireMember prompts for a member. If there is still no member afterwards,
                    // nothing is paid.
                    if (await RequireMember())
                    {
                        await ShowPayDialog<PointPayForm>("积分支付", new Dictionary<string, object>()
                        {
                            { nameof(PointPayForm.orderObject), orderObject },
                            { nameof(PointPayForm.blance), payAmount },
                            { nameof(PointPayForm.OnAcceptButtonClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e =>
                                {
                                    var response = (MemberPointPayResponse)e.Data;
                                    //积分支付后的积分是本单积分的起点
                                    orderObject.PrePoint = response.AftPoint;
                                    orderBusiness.AddPay(orderObject, mode, response.Amount, response.Amount, p =>
                                    {
                                        p.CardNo = response.CardNo;
                                        p.VoucherNo = response.VoucherNo;
                                        p.CardPrePoint = response.PrePoint;
                                        p.CardChangePoint = response.Point;
                                        p.CardAftPoint = response.AftPoint;
                                        // member is not null here, because RequireMember returned
                                        // true.
                                        p.MemberMobileNo = member.Mobile;
                                    });
                                }) },
                        });
                    }
                    break;
                case BusinessConsts.PAYMODE_CODE_MEMBER_SMALL_CHANGE:
                    if (await RequireMember())
                    {
                        await ShowPayDialog<MemberSmallChangePayForm>("零钱支付", new Dictionary<string, object>()
                        {
                            { nameof(MemberSmallChangePayForm.orderObject), orderObject },
                            { nameof(MemberSmallChangePayForm.payAmount), payAmount },
                            { nameof(MemberSmallChangePayForm.OnAcceptClick), EventCallback.Factory.Create<decimal>(this, amount => PaySmallChange(mode, amount)) },
                        });
                    }
                    break;
                case BusinessConsts.PAYMODE_CODE_COUPON:
                    // payAmount is not used for coupons. Each coupon pays its own face value, up
                    // to the unreceived amount.
                    await PayCoupon(mode);
                    break;
                case BusinessConsts.PAYMODE_CODE_TIERMINAL:
                    // Only an error is shown and no pay is added.
                    await AlertDialog.ShowErrorMessage("没有连接支付终端");
                    break;
                case BusinessConsts.PAYMODE_CODE_ALIPAY:
                case BusinessConsts.PAYMODE_CODE_WEIXIN:
                case BusinessConsts.PAYMODE_CODE_YUNSHANFU:
                case BusinessConsts.PAYMODE_CODE_SCANPAY:
                case BusinessConsts.PAYMODE_CODE_SZHB:
                case BusinessConsts.PAYMODE_CODE_YZF:
                    // No auth code is passed, so the scan dialog collects it. OnScanCompleted uses
                    // the same method with a scanned code.
                    await ShowScanPay(payAmount, null);
                    break;
                default:
                    // Every other mode, such as bank card, is recorded at once with the received
                    // amount equal to the paid amount.
                    orderBusiness.AddPay(orderObject, mode, payAmount, payAmount);
                    break;
            }
        }

        /// <summary>
        /// Opens a medium dialog. The DialogResult it returns is not read by the callers, so a
        /// payment takes effect only through the dialog's callback.
        /// </summary>
        private Task<DialogResult> ShowPayDialog<TDialog>(string title, Dictionary<string, object> parameters) where TDialog : BaseDialog<DialogResult>
        {
            return AlertDialog.ShowDialog<TDialog, DialogResult>(new DialogCompOption() { Title = title, Size = BootstrapBlazor.Components.Size.Medium, ComponentParamters = parameters });
        }

        /// <summary>
        /// 付款码支付（扫到或输入付款码）
        /// </summary>
        private Task ShowScanPay(decimal payAmount, string authCode)
        {
            return ShowPayDialog<ScanPayDialogComp>("扫码支付", new Dictionary<string, object>()
            {
                { nameof(ScanPayDialogComp.BusType), OnLinePayBusTypeEnum.销售 },
                { nameof(ScanPayDialogComp.BusNo), orderObject.TradeNo },
                { nameof(ScanPayDialogComp.Order), orderObject },
                { nameof(ScanPayDialogComp.PayAmount), payAmount },
                { nameof(ScanPayDialogComp.AuthCode), authCode },
                { nameof(ScanPayDialogComp.OnPaySuccessCallback), new Func<ScanPayResult, Task<OnlinePayQuoteVModel>>(OnScanPaySuccess) },
            });
        }

        /// <summary>
        /// 结账时扫到付款码：按未收金额付款码支付
        /// </summary>
        private void OnScanCompleted(string code)
        {
            // A scan is ignored while a child dialog, a payment or the finish step is running, so
            // the code goes to whatever already holds the scanner.
            if (_childOpen || isPayExecuting || _isCheckOutIng)
            {
                return;
            }
            // The event handler does not wait here; the work runs through the component's
            // InvokeAsync.
            InvokeAsync(async () =>
            {
                RefreshAmounts();
                if (unReceivedAmount <= 0m) return;
                isPayExecuting = _childOpen = true;
                try
                {
                    // A scanned code pays the whole unreceived amount.
                    await ShowScanPay(unReceivedAmount, code);
                    RefreshAmounts();
                    amountText = unReceivedAmount.ToString("0.00");
                }
                finally
                {
                    isPayExecuting = _childOpen = false;
                }
                StateHasChanged();
                // Unlike OnPayMode, this finishes when nothing is unreceived, without checking for
                // a non-maling pay.
                if (unReceivedAmount <= 0m) await Finish();
            });
        }

        /// <summary>
        /// 付款码支付成功：记支付（支付单号、支付平台单号），订单保存时引用这笔线上支付
        /// </summary>
        private Task<OnlinePayQuoteVModel> OnScanPaySuccess(ScanPayResult result)
        {
            // A PayNo already on the order returns null and adds nothing. A result that arrives
            // twice, for example from the pay query and from QuoteSettledPays, is counted only
            // once.
            if (orderObject.Pays.Exists(x => x.PayNo == result.PayNo))
            {
                return Task.FromResult<OnlinePayQuoteVModel>(null);
            }
            orderBusiness.AddPay(orderObject, result.PayMode, result.PayAmount, result.PayAmount, p =>
            {
                p.PayNo = result.PayNo;
                p.VoucherNo = result.ThirdPayNo;
                p.Memo = result.AuthCode;
            });
            // The returned quote links the online pay log to this order's trade number and pay
            // number.
            return Task.FromResult(new OnlinePayQuoteVModel() { OnlinePayLogId = result.OnlinePayLogId, QuoteTradeNo = orderObject.TradeNo, QuotePayNo = result.PayNo });
        }

        /// <summary>
        /// 会员卡支付成功：记支付（卡号、卡余额变化）
        /// </summary>
        private Task<OnlinePayQuoteVModel> OnCardPaySuccess(ScanPayResult result)
        {
            var response = result.CardPayResponse;
            // Unlike OnScanPaySuccess, this records the pay without first checking for an existing
            // PayNo.
            orderBusiness.AddPay(orderObject, result.PayMode, result.PayAmount, result.PayAmount, p =>
            {
                p.PayNo = result.PayNo;
                p.VoucherNo = response.VoucherNo;
                p.CardNo = response.CardNo;
                p.CardFaceNo = response.CardFaceNo;
                p.MemberMobileNo = response.Mobile;
                p.CardPreAmount = response.PreAmount;
                p.CardAftAmount = response.AftAmount;
                // Negative, because the stored-value card balance goes down by the total.
                p.CardChangeAmount = -response.TotalAmount;
            });
            return Task.FromResult(new OnlinePayQuoteVModel() { OnlinePayLogId = result.OnlinePayLogId, QuoteTradeNo = orderObject.TradeNo, QuotePayNo = result.PayNo });
        }

        /// <summary>
        /// 零钱支付：扣会员零钱后记支付
        /// </summary>
        private async Task PaySmallChange(PayMode mode, decimal amount)
        {
            var response = await Invoke(() => new MemberApi().MemberChangeAmountPay(member.Id, amount, orderObject.TradeNo, member.Mobile));
            // A null response returns without recording a pay or changing the member.
            if (response == null)
            {
                return;
            }
            // Keeps the local member's balance in step with the API's after-payment amount.
            member.SmallChangeAmount = response.AftAmount;
            orderBusiness.AddPay(orderObject, mode, amount, amount, p =>
            {
                p.VoucherNo = response.VoucherNo;
                p.MemberMobileNo = member.Mobile;
                p.CardPreAmount = response.PreAmount;
                p.CardAftAmount = response.AftAmount;
            });
        }

        /// <summary>
        /// 电子券：会员的券中选，没有会员或券时输入券号；满额可用的券按订单应收判断，每张抵扣其面额（不超过未收）
        /// </summary>
        private async Task PayCoupon(PayMode mode)
        {
            var selected = new List<ElecCoupon>();
            if (member != null)
            {
                // A null result gives an empty list.
                elecCoupons = (await MemberBusiness.Instance.ElecCouponList(member.Id))?.list ?? new List<ElecCoupon>();
                // Coupons already on this order's pays are removed from the list offered.
                elecCoupons.RemoveAll(x => orderObject.Pays.Exists(p => p.CouponNo == x.CouponNo));
            }
            // With no member, or no unused coupons, the cashier searches for a coupon instead.
            if (member != null && elecCoupons.Count > 0)
            {
                await ShowPayDialog<ElecCouponForm>("选择电子券", new Dictionary<string, object>()
                {
                    { nameof(ElecCouponForm.orderObject), orderObject },
                    { nameof(ElecCouponForm.elecCoupons), elecCoupons },
                    { nameof(ElecCouponForm.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e => selected.AddRange((List<ElecCoupon>)e.Data)) },
                });
            }
            else
            {
                await ShowPayDialog<SearchElecCouponForm>("电子券", new Dictionary<string, object>()
                {
                    { nameof(SearchElecCouponForm.orderObject), orderObject },
                    { nameof(SearchElecCouponForm.amount), unReceivedAmount },
                    { nameof(SearchElecCouponForm.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e => selected.Add((ElecCoupon)e.Data)) },
                });
            }
            foreach (var coupon in selected)
            {
                // Totals are re-read for each coupon, so every coupon sees the unreceived amount
                // left by the ones before it.
                RefreshAmounts();
                if (orderObject.Pays.Exists(p => p.CouponNo == coupon.CouponNo))
                {
                    await AlertDialog.ShowErrorMessage($"电子券[{coupon.CouponNo}]本单已使用");
                    continue;
                }
                // The minimum spend is compared with the receivable amount, not the unreceived
                // amount.
                if (coupon.LeastCost > orderObject.ReceivableAmount)
                {
                    await AlertDialog.ShowErrorMessage($"{coupon.Name}：满{coupon.LeastCost:0.##}元可用");
                    continue;
                }
                // A face value of 20 against 15 unreceived records 15. The next coupon then sees 0
                // and the loop stops.
                var amount = Math.Min(coupon.FaceAmount, unReceivedAmount);
                if (amount <= 0m) break;
                orderBusiness.AddPay(orderObject, mode, amount, amount, p =>
                {
                    p.CouponId = coupon.Id;
                    p.CouponNo = coupon.CouponNo;
                    p.CouponName = coupon.Name;
                    p.FaceAmount = coupon.FaceAmount;
                    p.CouponLeastCost = coupon.LeastCost;
                });
                coupon.Selected = true;
            }
            // In the search path elecCoupons is not reloaded, so the order gets the list from an
            // earlier call or the first empty list.
            orderObject.CouponList = elecCoupons;
        }

        /// <summary>
        /// 要会员的支付方式：还没有会员时先输入会员
        /// </summary>
        private async Task<bool> RequireMember()
        {
            if (member == null)
            {
                await InputMember();
            }
            // True only when a member is set, whether from before or from the prompt.
            return member != null;
        }

        /// <summary>
        /// 输入会员的手机号或卡号，查到的会员记到订单上
        /// </summary>
        private async Task InputMember()
        {
            var keyword = await AlertDialog.ShowDialog<InputDialog, string>(new DialogCompOption() { Title = "会员：输入手机号或卡号", Size = BootstrapBlazor.Components.Size.Small });
            if (string.IsNullOrWhiteSpace(keyword))
            {
                return;
            }
            // An 11-character keyword is looked up as a mobile number; any other length is looked
            // up as a card number.
            var found = await Invoke(() => new MemberApi().QueryMemberInfo(keyword.Length == 11 ? "mobile" : "cardNo", keyword, true));
            if (found != null)
            {
                SetMember(found);
            }
        }

        /// <summary>
        /// Passing null clears the member, defaultCard and the order's member together.
        /// </summary>
        private void SetMember(DALLALIN.RENRIRA.AndroidModel.Member value)
        {
            member = value;
            defaultCard = member?.DefaultCard ?? member?.CardList?.FirstOrDefault();
            orderBusiness.SetOrderMember(orderObject, member);
        }

        /// <summary>
        /// 会员：没有时输入；有时看详情，可取消、更换（已用会员支付的不能）或充值
        /// </summary>
        private async Task OnMember()
        {
            if (member == null)
            {
                await InputMember();
                return;
            }
            var result = await AlertDialog.ShowDialog<VipDetailInfo, TransparentEventArgs>(new DialogCompOption()
            {
                Title = "会员",
                ComponentParamters = new Dictionary<string, object>() { { nameof(VipDetailInfo.member), member } }
            });
            if (result == null)
            {
                return;
            }
            // The recharge dialog's callback may replace the member. After that, the method
            // returns without the cancel or replace logic below.
            if (result.Action == TransparentAction.Accept && Equals(result.Data, VipDetailInfo.rechargeKey))
            {
                await AlertDialog.ShowDialog<VipRechargeDialog, DialogResult>(new DialogCompOption()
                {
                    Title = "会员充值",
                    ComponentParamters = new Dictionary<string, object>()
                    {
                        { nameof(VipRechargeDialog.Member), member },
                        { nameof(VipRechargeDialog.ModuleKeyCode), ModuleKeyCode.CARD_AMOUNT_CHANGE },
                        { nameof(VipRechargeDialog.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e => SetMember((DALLALIN.RENRIRA.AndroidModel.Member)e.Data)) },
                    }
                });
                return;
            }
            var memberPayNos = new[] { BusinessConsts.PAYMODE_CODE_CARD, BusinessConsts.PAYMODE_CODE_POINTPAY, BusinessConsts.PAYMODE_CODE_MEMBER_SMALL_CHANGE };
            // Card, point or small-change pays tie the order to this member, so cancelling or
            // replacing is refused.
            if (orderObject.Pays.Exists(x => memberPayNos.Contains(x.No)))
            {
                await AlertDialog.ShowErrorMessage("已用会员支付，不能取消或更换会员");
                return;
            }
            // The member is cleared for both Cancel and Replace; only Replace then prompts for a
            // new member.
            SetMember(null);
            if (result.Action == TransparentAction.Replace)
            {
                await InputMember();
            }
        }

        /// <summary>
        /// 可以删除的支付：现金、银行卡、电子券（未核销）；线上、会员卡、礼品卡、积分、零钱已扣款的要退款，不能删除
        /// </summary>
        private static bool CanRemove(OrderPay pay)
        {
            // Only cash, bank and coupon pays can be removed.
            return pay.No == BusinessConsts.PAYMODE_CODE_CASH || pay.No == BusinessConsts.PAYMODE_CODE_BANK || pay.No == BusinessConsts.PAYMODE_CODE_COUPON;
        }

        private void RemovePay(OrderPay pay)
        {
            orderObject.Pays.Remove(pay);
            // Calculate runs before RefreshAmounts, so the totals read back already leave out the
            // removed pay.
            OrderBusiness.Calculate(orderObject);
            RefreshAmounts();
            amountText = unReceivedAmount.ToString("0.00");
        }

        /// <summary>
        /// 清除可以删除的支付
        /// </summary>
        private void ClearPays()
        {
            // Pays that CanRemove refuses stay on the order.
            orderObject.Pays.RemoveAll(CanRemove);
            OrderBusiness.Calculate(orderObject);
            RefreshAmounts();
            amountText = unReceivedAmount.ToString("0.00");
        }

        private async Task OpenCashBox()
        {
            // Item1 says whether the cash box opened, and Item2 holds the error text shown when it
            // did not.
            var result = await PrintHelper.OpenCashBox();
            if (!result.Item1)
            {
                await AlertDialog.ShowErrorMessage(result.Item2);
            }
        }

        /// <summary>
        /// 支付查询：本单的线上支付流水，已支付未引用的可用于本单
        /// </summary>
        private async Task CheckOnlinePays()
        {
            _childOpen = true;
            try
            {
                await ShowPayDialog<OnlinePayCheckDialogComp>("支付查询", new Dictionary<string, object>()
                {
                    { nameof(OnlinePayCheckDialogComp.BusType), OnLinePayBusTypeEnum.销售 },
                    { nameof(OnlinePayCheckDialogComp.TradeNo), orderObject.TradeNo },
                    { nameof(OnlinePayCheckDialogComp.OnCheckSuccessCallback), new Func<ScanPayResult, Task<OnlinePayQuoteVModel>>(r => r.PayMode?.No == BusinessConsts.PAYMODE_CODE_CARD ? Task.FromResult<OnlinePayQuoteVModel>(null) : OnScanPaySuccess(r)) },
                });
            }
            finally
            {
                _childOpen = false;
            }
            // Runs after the query dialog closes, so a pay accepted there can finish the order.
            await AfterPaysChanged();
        }

        /// <summary>
        /// 支付有变化后：刷新金额，收足了完成订单
        /// </summary>
        private async Task AfterPaysChanged()
        {
            RefreshAmounts();
            amountText = unReceivedAmount.ToString("0.00");
            StateHasChanged();
            // Same finishing rule as OnPayMode: nothing unreceived and at least one non-maling
            // pay.
            if (unReceivedAmount <= 0m && orderObject.Pays.Exists(x => x.No != BusinessConsts.PAYMODE_CODE_MALING))
            {
                await Finish();
            }
        }

        /// <summary>
        /// 本单有等待顾客确认的付款码支付时，查询它们；顾客已付的用于本单
        /// </summary>
        private async Task<bool> WaitDealPays()
        {
            // Counts logs not yet quoted whose status is Pay or LOGICALERROR.
            var waiting = (await OnLinePayLogBusiness.Instance.QueryPayLogs(orderObject.TradeNo))
                .Exists(x => x.QuoteStatus == OnlinePayQuoteStatusEnum.UnQuoted && (x.Status == VelviNix.OrderStaus.Pay || x.Status == VelviNix.OrderStaus.LOGICALERROR));
            if (!waiting)
            {
                return false;
            }
            _childOpen = true;
            try
            {
                await ShowPayDialog<WaitDealPayForm>("待确认的支付", new Dictionary<string, object>()
                {
                    { nameof(WaitDealPayForm.orderObject), orderObject },
                    { nameof(WaitDealPayForm.OnAcceptClick), EventCallback.Factory.Create(this, QuoteSettledPays) },
                });
            }
            finally
            {
                _childOpen = false;
            }
            // Returns true once the dialog has been shown, even if nothing was quoted.
            return true;
        }

        /// <summary>
        /// 已支付而本单还没有用的付款码支付，用于本单
        /// </summary>
        private async Task QuoteSettledPays()
        {
            // Uses logs with PayStatus 1 that are not yet quoted, card logs excluded. Each goes
            // through OnScanPaySuccess, which skips a PayNo already recorded.
            foreach (var log in (await OnLinePayLogBusiness.Instance.QueryPayLogs(orderObject.TradeNo)).FindAll(x => x.PayStatus == 1 && x.QuoteStatus == OnlinePayQuoteStatusEnum.UnQuoted && x.PayTypeNo != BusinessConsts.PAYMODE_CODE_CARD))
            {
                await OnScanPaySuccess(OnLinePayLogBusiness.ToScanPayResult(log, OrderBusiness.GetPayMode(log.PayTypeNo, true), true, false));
            }
            RefreshAmounts();
        }

        /// <summary>
        /// 完成：收足后（会员找零可存为零钱）保存订单、打印、开钱箱，交回完成的订单
        /// </summary>
        private async Task Finish()
        {
            // Stops Finish from being re-entered through AfterPaysChanged or a callback while
            // saving.
            if (_isCheckOutIng)
            {
                return;
            }
            RefreshAmounts();
            // If money is still owed, this shows waiting pays or an error. AfterPaysChanged may
            // then call Finish again if the dialog has covered the amount.
            if (unReceivedAmount > 0m)
            {
                if (!await WaitDealPays())
                {
                    await AlertDialog.ShowErrorMessage($"还有{unReceivedAmount:0.00}元未收");
                }
                await AfterPaysChanged();
                return;
            }
            _isCheckOutIng = true;
            try
            {
                // Runs before FinishOrder, so the saved order already has the cash change reduced
                // by the amount kept.
                await SaveChangeToSmallChange();
                var result = await Invoke(() => orderBusiness.FinishOrder(orderObject, isPrint));
                // A null result returns with the dialog still open; the finally block clears the
                // flag.
                if (result == null)
                {
                    return;
                }
                if (!result.Item1)
                {
                    await AlertDialog.ShowErrorMessage(result.Item2);
                    return;
                }
                // The value is kept in the static field after this dialog closes.
                promotionTotal = orderObject.DiscountAmount;
                await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, orderObject));
                await Close(DialogResult.Yes);
            }
            finally
            {
                _isCheckOutIng = false;
            }
        }

        /// <summary>
        /// 会员的找零按选的单位把零头存为会员零钱，现金找零相应减少
        /// </summary>
        private async Task SaveChangeToSmallChange()
        {
            if (member == null || smallChangeLess == SmallChangeLessAmountEnum.None || changeAmount <= 0m)
            {
                return;
            }
            // With smallChangeLess set to lessTen, lessOne or lessCents, unit is 1.00, 0.10 or
            // 0.01.
            var unit = (int)smallChangeLess / 100m;
            // With change 12.37: lessTen keeps 0.37 and lessOne keeps 0.07. lessCents keeps 0, and
            // the check below then returns.
            var keep = changeAmount - Math.Floor(changeAmount / unit) * unit;
            // Uses the last pay whose own change covers the amount kept.
            var cash = orderObject.Pays.LastOrDefault(x => x.ChangeAmount >= keep && x.ChangeAmount > 0m);
            if (keep <= 0m || cash == null)
            {
                return;
            }
            var response = await Invoke(() => new MemberApi().MemberChangeAmountSave(member.Id, keep, orderObject.TradeNo, member.Mobile));
            if (response == null)
            {
                return;
            }
            // The API has accepted the amount kept, so that pay's change goes down by the same
            // amount and the order records it as SmallChangeAmount.
            cash.ChangeAmount -= keep;
            orderObject.SmallChangeAmount = keep;
            OrderBusiness.Calculate(orderObject);
            RefreshAmounts();
        }

        /// <summary>
        /// 返回收银页：已做的支付留在订单上，再结账时接着付
        /// </summary>
        private async Task Back()
        {
            // Back is refused while a payment or the finish step is running.
            if (isPayExecuting || _isCheckOutIng)
            {
                return;
            }
            // Pays already made stay on the order, which is written out before closing with No.
            orderBusiness.WritePowerOffOrderFile(orderObject.Id, orderObject);
            await Close(DialogResult.No);
        }

        public void Dispose()
        {
            // Stops scans from reaching a disposed dialog.
            ScanBarcode.OnScanCompleted -= OnScanCompleted;
        }
    }
}
