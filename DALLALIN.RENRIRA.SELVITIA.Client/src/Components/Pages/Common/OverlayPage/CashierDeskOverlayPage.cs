/*
 * Shows a payment overlay that loads the pay modes allowed for recharge or online-trade payments,
 * lets the user tick one, and then collects the payment. Startup fetches the mode list, filters it
 * and preselects the first mode, writing it into Request. Pressing pay does one of two things. For
 * the online mode it opens ScanPayPopup and hands it the same Request, PayBusType, OnPaid and
 * OnReturn. Otherwise it calls OnPaid directly. The overlay closes with true only when the popup
 * or OnPaid reports success, and the back button closes it with no result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.Popup;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;


namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

/// <summary>
/// T is the payment request that carries the chosen mode and the amount shown. R is only used to
/// type OnReturn, which is passed on to the scan popup.
/// </summary>
public class CashierDeskOverlayPage<T, R> : BaseOverlayComp where T : BasePayRequest where R : class
{
    /// <summary>
    /// Filtered modes drawn as the clickable list, filled once by LoadPayMode during startup.
    /// </summary>
    private List<PayModeSimpleVModel> PayModes { get; set; } = new List<PayModeSimpleVModel>();
    /// <summary>
    /// Code of the online mode. A selected mode whose No equals it goes to the scan popup instead
    /// of straight to OnPaid.
    /// </summary>
    private string OnlinePayNo { get; set; } = BusinessDefData.GetEnumSign(PayType.Online)!;

    [Inject]
    public BaseDataService BaseDataService { get; set; } = default!;

    /// <summary>
    /// 支付业务类型
    /// </summary>
    [Parameter]
    public PayBusType PayBusType { get; set; }

    [Parameter]
    public T Request { get; set; } = default!;

    /// <summary>
    /// 收款（支付）事件，返回交易结果
    /// </summary>
    [Parameter]
    public Func<T, Task<bool>> OnPaid { get; set; } = default!;

    /// <summary>
    /// 退款事件，返回交易结果
    /// </summary>
    [Parameter]
    public Func<R, Task<bool>> OnReturn { get; set; } = default!;

    /// <summary>
    /// Currently ticked mode. It stays null when the filtered list is empty, and OnEnter then
    /// rejects the payment with a message.
    /// </summary>
    private PayModeSimpleVModel PayMode { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        // The result of Invoke is kept in IsLoadSuccess, and OnEnter does nothing unless it is
        // true.
        IsLoadSuccess = await Invoke(async () =>
        {
            LoadPayMode(await BaseDataService.PayModeList(new BaseDataRequest()));

            // 设置默认
            await this.ChangedPayMode(this.PayModes.FirstOrDefault());
        });

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Only recharge and online-trade payments get modes, and any other PayBusType throws before
    /// PayModes is filled. A mode is kept when its rechargeFlag is 1 and its code is one of the
    /// five listed types or has a ToInt(0) value above 49. The survivors are converted by
    /// GetPayModes and appended.
    /// </summary>
    private void LoadPayMode(List<PayModeVModel> payModesForApi)
    {
        if (this.PayBusType == PayBusType.Recharge/*储值*/ || this.PayBusType == PayBusType.OnlineTrade/*线上交易*/)
        {
            string[] payModeNos = new string[] { BusinessDefData.GetEnumSign(PayType.Cash)!, BusinessDefData.GetEnumSign(PayType.Transfer)!, BusinessDefData.GetEnumSign(PayType.BankCard)!, BusinessDefData.GetEnumSign(PayType.WxPay)!, BusinessDefData.GetEnumSign(PayType.Alipay)! };
            payModesForApi = payModesForApi.Where(o => o.rechargeFlag == 1).Where(o => payModeNos.Contains(o.no) || o.no.ToInt(0) > 49).ToList();
            PayModes.AddRange(BusinessDefData.GetPayModes(payModesForApi));
            return;
        }

        ThrowMsgEx("未知支付业务");
    }

    /// <summary>
    /// Runs from the pay button. The order is: check the load result, validate the selection, then
    /// route by mode code.
    /// </summary>
    protected override async Task OnEnter()
    {
        if (!this.IsLoadSuccess)
        {
            return;
        }

        await Invoke(async () =>
        {
            // Both checks throw inside Invoke, so the attempt stops before the popup opens or
            // OnPaid is called.
            ThrowMsgExIF(PayMode == null, "请选择支付方式");
            ThrowMsgExIF(OnPaid == null, "未绑定支付方法");

            if (PayMode.No == OnlinePayNo)
            {
                // Keys come from nameof so they match the popup's parameter names. The popup
                // receives the same callbacks and reports back only whether it succeeded.
                if (await OverlayCompService.ShowPopupAsync<ScanPayPopup<T, R>, bool>(new Dictionary<string, object?>()
                {
                    [nameof(this.Request)] = this.Request,
                    [nameof(this.PayBusType)] = this.PayBusType,
                    [nameof(this.OnPaid)] = this.OnPaid,
                    [nameof(this.OnReturn)] = this.OnReturn,
                }))
                {
                    await this.Close(true);
                }
            }
            else
            {
                // RefreshPayTradeNo runs on every direct pay press before OnPaid, including a
                // retry after OnPaid returned false.
                Request.RefreshPayTradeNo();
                if (await this.OnPaid(Request))
                {
                    await this.Close(true);
                }
            }
        });
    }

    /// <summary>
    /// Keeps the page and the request in step. The ticked mode and Request's pay mode are always
    /// set together, and StateHasChanged redraws the check marks.
    /// </summary>
    private Task ChangedPayMode(PayModeSimpleVModel item)
    {
        this.PayMode = item;
        this.Request.SetPayMode(item);
        StateHasChanged();
        return Task.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "pay-page");

            // 头部
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "pay-page__header");
            content.OpenComponent<NavBarComp>(6);
            content.AddComponentParameter(7, "Class", "pay-page__navbar");
            content.AddComponentParameter(8, "Title", "收款");
            // Closing with no value is the cancel path, unlike Close(true) after a successful
            // payment.
            content.AddComponentParameter(9, "OnGoBack", (Func<Task>)(() => this.Close()));
            content.CloseComponent();
            content.CloseElement();

            // 内容
            content.OpenElement(10, "div");
            content.AddAttribute(11, "class", "pay-page__content");

            content.OpenElement(12, "div");
            content.AddAttribute(13, "class", "pay-amount");
            content.AddMarkupContent(14, "<div class=\"pay-amount__title\">收款金额</div>");
            content.OpenElement(15, "div");
            content.AddAttribute(16, "class", "pay-amount__amount");
            // The amount is read from the request itself, so it matches what OnPaid or the popup
            // receives.
            content.AddContent(17, this.Request.GetPayAmount());
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(18, "div");
            content.AddAttribute(19, "class", "pay-method");
            content.OpenElement(20, "div");
            content.AddAttribute(21, "class", "pay-method__list");
            foreach (var item in this.PayModes)
            {
                // Matching is by No, so only the row with the selected code shows as checked. When
                // PayMode is null, no row is checked.
                bool isChecked = this.PayMode?.No == item.No;

                content.OpenElement(22, "div");
                content.AddAttribute(23, "class", "pay-method__item");
                // foreach gives each iteration its own item variable, so each row's handler
                // selects its own mode.
                content.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.ChangedPayMode(item)));

                content.OpenElement(25, "img");
                content.AddAttribute(26, "class", "pay-method__icon");
                content.AddAttribute(27, "src", item.ImageUrl);
                content.CloseElement();

                content.OpenElement(28, "div");
                content.AddAttribute(29, "class", "pay-method__name");
                content.AddContent(30, item.Name);
                content.CloseElement();

                content.OpenElement(31, "div");
                content.AddAttribute(32, "class", "pay-method__checkbox " + (isChecked ? "pay-method__checkbox--checked" : string.Empty));
                content.OpenElement(33, "i");
                content.AddAttribute(34, "class", "iconfont " + (isChecked ? "icon-checked" : "icon-unchecked"));
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
            }
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();

            // 底部
            content.OpenElement(35, "div");
            content.AddAttribute(36, "class", "pay-page__footer");
            content.OpenElement(37, "div");
            content.AddAttribute(38, "class", "m-action-bar");
            content.OpenElement(39, "button");
            content.AddAttribute(40, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // The pay button runs OnEnter.
            content.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.OnEnter));
            content.AddContent(42, "立即支付");
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
