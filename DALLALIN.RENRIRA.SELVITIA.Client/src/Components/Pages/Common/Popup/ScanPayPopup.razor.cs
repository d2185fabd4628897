/*
 * Runs a scan-to-pay popup that charges the amount of a generic business request by payment code
 * (typed, scanned or key input) and polls when the gateway needs confirmation. OnInitializedAsync
 * fills the shared PayRequest from Request; OnEnter completes it with a fresh trade number and the
 * code, shows a countdown, calls Pay and, if needed, queries once per second until a finished
 * status or the countdown callback cancels. On success AfterPaySuccess hands control to OnPaid or
 * OnReturn depending on PayBusType, then closes. The footer can instead open manual verification,
 * which receives the same callbacks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.Popup
{
    /// <summary>
    /// T supplies amount, batch id and trade number; R is the business result type returned by the
    /// pay and status-update calls.
    /// </summary>
    public class ScanPayPopup<T, R> : BaseOverlayComp where T : BasePayRequest where R : class
    {
        [Inject]
        public OnlinePayService OnlinePayService { get; set; }
        /// <summary>
        /// Shared between initialization, OnEnter and the manual verification page, so its BusType,
        /// BatchId and PayAmount are set once and reused on each attempt.
        /// </summary>
        OnlinePayRequest PayRequest { get; set; } = new OnlinePayRequest();
        [Parameter]
        public T Request { get; set; }
        [Parameter]
        public PayBusType PayBusType { get; set; }
        [Parameter]
        public Func<T, Task<bool>> OnPaid { get; set; } 
        [Parameter]
        public Func<R, Task<bool>> OnReturn { get; set; }
        /// <summary>
        /// Filled by the text input binding, the scanner or KeyInputComp; OnEnter reads it at
        /// submit time.
        /// </summary>
        string AuthCode { get; set; } = string.Empty;
        protected override async Task OnInitializedAsync()
        {
            PayRequest.BusType = PayBusType;//支付类型
            PayRequest.PayAmount = Request.GetPayAmount();
            PayRequest.PayBody = BusinessDefData.GetPayBody(PayBusType);
            PayRequest.BatchId = Request.GetBatchId();
            await base.OnInitializedAsync();
        }

        protected override async Task OnEnter()
        {
            // Refreshed before serializing so BusParam and PayTradeNo both come from the same
            // refreshed request, giving each attempt its own trade number.
            Request.RefreshPayTradeNo();
            PayRequest.BusParam = JsonConvert.SerializeObject(Request);
            PayRequest.PayTradeNo = Request.GetPayTradeNo();
            PayRequest.AuthCode = AuthCode;
            var errorMsg = PayRequest.GetDataErrorMsg();

            // Validation failure stops before any countdown or network call.
            if(!errorMsg.IsNullOrEmpty())
            {
                await ShowError(errorMsg);
                return;
            }

            // The TaskCompletionSource makes OnEnter return only after the countdown callback has
            // run; TrySetResult lets that callback's cleanup happen just once even if it fires
            // again.
            var taskCompletionSource = new TaskCompletionSource();
            var cts = new CancellationTokenSource();

            //点击确认关闭付款中的全局正在加载中
            CountDownReference referenceCountDown = await CountDown(60, async() => 
            {
                if(taskCompletionSource.TrySetResult())
                {
                    await cts.CancelAsync();
                    cts.Dispose();
                    // Setting cts to null is what stops the polling loop, whose condition checks
                    // for null before IsCancellationRequested.
                    cts = null;
                }
            }, "支付中...",10);

            await Invoke(async () =>
            {
                OnlinePayReponse<R> payResponse = await OnlinePayService.Pay<R>(PayRequest);
                // Gateway could not settle the payment immediately, so its status is polled.
                if(payResponse.IsNeedQuery)  //执行自动查询
                {
                    OnlinePayResultVModel payResult = null;
                    await Task.Run(async () =>
                    {
                        // The status check comes before each query, so at least one query runs.
                        // Example: the first query returns a pending status, 1 s delay, the second
                        // returns a finished status, 1 s delay, then the check breaks the loop.
                        while (cts != null && !cts.IsCancellationRequested)
                        {
                            if (payResult != null && BusinessDefData.RENRIRAFinishedStatuses.Contains(payResult.Status))
                            {
                                break;
                            }

                            payResult = await OnlinePayService.VelviNixQuery(PayRequest.LORRATECMerchantCode, payResponse.BusType, payResponse.PayTradeNo);
                            await Task.Delay(1000);
                        }
                    });

                    await referenceCountDown.Stop();
                    // Null only when the countdown cancelled before any query returned; otherwise
                    // the latest result is sent for update even if it never reached a finished
                    // status.
                    if (payResult != null)
                    {
                        // 执行方法更新支付情况
                        UpdateOnlinePayStatusResponse<R> statusResponse = await OnlinePayService.UpdateOnlinePayStatus<R>(payResult);

                        if (statusResponse.IsBusSuccess)
                        {
                            // 支付成功
                            await AfterPaySuccess(referenceCountDown, Request,statusResponse.BusResult);
                        }
                        else
                        {
                            // Failure messages are raised through ThrowMsgEx inside the Invoke
                            // wrapper.
                            ThrowMsgEx(statusResponse.ErrMsg);
                        }
                    }
                }
                else
                {
                    // Direct payment path: the countdown is stopped before the result is handled,
                    // as in the polling path.
                    await referenceCountDown.Stop();
                    if (payResponse.IsBusSuccess)
                    {
                        await AfterPaySuccess(referenceCountDown, Request, payResponse.BusResult);
                    }
                    else
                    {
                        ThrowMsgEx(payResponse.ErrMsg);
                    }
                }
            }, null, "", "", DialogType.CommonConfirm, null, true, true);
            // Stop is also called after Invoke so the countdown ends when the pay action fails
            // early.
            await referenceCountDown.Stop();
            await taskCompletionSource.Task;
        }

        private async Task AfterPaySuccess(CountDownReference reference, T t, R r)
        {
            // Waits for the countdown result before the callbacks run so the popup closes after
            // the countdown finishes.
            await reference.Result;
            // Only this bus type reports back with the original request; every other type receives
            // the business result R.
            if (PayBusType == PayBusType.缴纳膳食费)
            {
                if (OnPaid != null)
                {
                    await OnPaid(t);
                }
            }
            else
            {
                if (OnReturn != null)
                {
                    await OnReturn(r);
                }
            }
            // Closing with true tells the caller the payment completed.
            await Close(true);
        }

        async Task OpenScan()
        {
            // A scanned value goes through the same path as key input, so an empty scan submits
            // nothing.
            var value = await BarcodeReader.Scanning();
            await KeyInput(value);
        }

        async Task KeyInput(string value)
        {
            if (!value.IsNullOrEmpty())
            {
                AuthCode = value;
                // Scanned or key-input codes submit immediately; typed codes wait for the confirm
                // button.
                await OnEnter();
            }
        }

        async Task ShowtManualPayVerifyOverlayPage()
        {
            // The manual page gets the callbacks so it can finish the business flow itself; a true
            // result closes this popup as paid.
            if (await OverlayCompService.ShowPageAsync<SelectManualPayVerifyOverlayPage<T, R>, bool>(new()
            {
                {"BusType", PayRequest.BusType},
                {"BatchId", PayRequest.BatchId},
                {"PayAmount", PayRequest.PayAmount },
                {"OnPaid", OnPaid},
                {"OnReturn", OnReturn}
            }, false))
            {
                await Close(true);
            }
        }

        /// <summary>
        /// Sequence numbers are fixed constants so the renderer can diff the tree across renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddComponentParameter(1, "Title", "输入付款码");
            builder.AddComponentParameter(2, "OnClose", new Func<Task>(Close));
            builder.AddAttribute(3, "Content", (RenderFragment)(content =>
            {
                content.OpenElement(4, "div");
                content.AddAttribute(5, "class", "pay-code");
                content.AddAttribute(6, "b-b2osjlkio4");
                content.OpenElement(7, "div");
                content.AddAttribute(8, "class", "pay-code__input-control");
                content.AddAttribute(9, "b-b2osjlkio4");
                content.OpenElement(10, "button");
                content.AddAttribute(11, "class", "pay-code__scan-btn");
                content.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenScan));
                content.AddAttribute(13, "b-b2osjlkio4");
                content.AddMarkupContent(14, "<i class=\"iconfont icon-pay-scan\" b-b2osjlkio4></i>");
                content.CloseElement();
                content.AddMarkupContent(15, "\n                ");
                content.OpenElement(16, "input");
                content.AddAttribute(17, "class", "pay-code__input");
                content.AddAttribute(18, "type", "text");
                content.AddAttribute(19, "placeholder", "请输入付款码");
                content.AddAttribute(20, "value", BindConverter.FormatValue(AuthCode));
                // The binder updates AuthCode on change, and SetUpdatesAttributeName marks value
                // as the attribute it keeps in sync.
                content.AddAttribute(21, "onchange", EventCallback.Factory.CreateBinder(this, value => AuthCode = value, AuthCode));
                content.SetUpdatesAttributeName("value");
                content.AddAttribute(22, "b-b2osjlkio4");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(23, "\n        ");
                content.OpenComponent<KeyInputComp>(24);
                // Key input bypasses the text box and submits through KeyInput.
                content.AddComponentParameter(25, "OnKeyInput", EventCallback.Factory.Create<string>(this, KeyInput));
                content.CloseComponent();
            }));
            builder.AddAttribute(26, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(27, "div");
                footer.AddAttribute(28, "class", "m-action-bar");
                footer.AddAttribute(29, "b-b2osjlkio4");
                footer.OpenElement(30, "button");
                footer.AddAttribute(31, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                footer.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowtManualPayVerifyOverlayPage));
                footer.AddAttribute(33, "b-b2osjlkio4");
                footer.AddMarkupContent(34, "\n                手工核销\n            ");
                footer.CloseElement();
                footer.AddMarkupContent(35, "\n            ");
                footer.OpenElement(36, "button");
                footer.AddAttribute(37, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                // Confirm submits whatever AuthCode currently holds, so an empty code is rejected
                // by PayRequest's validation.
                footer.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
                footer.AddAttribute(39, "b-b2osjlkio4");
                footer.AddMarkupContent(40, "\n                确定\n            ");
                footer.CloseElement();
                footer.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
