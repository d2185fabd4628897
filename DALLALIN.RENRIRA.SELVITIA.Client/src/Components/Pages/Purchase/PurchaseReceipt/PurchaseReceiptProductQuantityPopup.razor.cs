/*
 * Shows a popup for editing one purchase-receipt line held in the Current dictionary: the price,
 * the case count, the unit quantity, the gift quantity and, for items with positive validDays, a
 * production date. Each input writes its new value straight into Current and rerenders, and the
 * case count and unit quantity are kept in step through purchaseSpec. Confirming calls OnEnter,
 * which hands the line, the effective price, both quantities and the production date to OnSubmit
 * and closes only on true. Which fields show, and which can be edited, depends on CanViewPrice,
 * CanEditPrice and the Setting flags.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt;

/// <summary>
/// 采购单选择和编辑数量设置
/// </summary>
public class PurchaseReceiptProductQuantityPopup : BaseOverlayComp
{
    /// <summary>
    /// Added as an attribute to every rendered element so the component's scoped CSS rules match
    /// them.
    /// </summary>
    private const string CssScope = "b-h6w63o2ssp";

    /// <summary>
    /// Edits are written into this dictionary itself, so they stay in it even when the popup is
    /// dismissed with Cancel.
    /// </summary>
    [Parameter, EditorRequired]
    public Dictionary<string, object> Current { get; set; }

    [Parameter, EditorRequired]
    public PurchaseSettingVModel Setting { get; set; }

    [Parameter, EditorRequired]
    public Func<Dictionary<string, object>, decimal, decimal, decimal, DateTime, Task<bool>> OnSubmit { get; set; }

    protected override bool EnabledShortcutKey => true;

    /// <summary>
    /// With no OnSubmit set, confirming just closes the popup as confirmed.
    /// </summary>
    protected override async Task OnEnter()
    {
        if (OnSubmit != null)
        {
            if (await OnSubmit(Current
                , PurPrice
                , Current.GetValueOrDefault("receiveQuantity").ToDecimal()
                , Current.GetValueOrDefault("giftReceiveQuantity").ToDecimal()
                , GetProductionDate()))
            {
                await Close(true);
            }
        }
        else
        {
            await Close(true);
        }
    }

    /// <summary>
    /// The "price" key wins once it exists, even if its value is null, and InputPurPrice creates
    /// it; for example, with newPurPrice 5 and no price the result is 5, and after the user enters
    /// 6 it is 6.
    /// </summary>
    private decimal PurPrice => Current.ContainsKey("price") ? Current.GetValueOrDefault("price").ToDecimal() : Current.GetValueOrDefault("newPurPrice").ToDecimal();

    /// <summary>
    /// 获取生产日期
    /// </summary>
    /// <returns></returns>
    private DateTime GetProductionDate()
    {
        DateTime today = DateTime.Today;

        // Consts.NullDate is the fallback given to ToDateTime, and any result at or before it
        // counts as unset and becomes today's date.
        DateTime productionDate = Current.GetValueOrDefault("productionDate").ToDateTime(Consts.NullDate);
        if (productionDate <= Consts.NullDate)
        {
            productionDate = today;
        }
        return productionDate;
    }

    private Task InputQuantity(decimal quantity)
    {
        // Here the spec is passed to Divide4Fix as read, with 1 as the third argument; InputQty,
        // by contrast, clamps it to 1.
        decimal purchaseSpec = Current.GetValueOrDefault("purchaseSpec").ToDecimal();

        Current["receiveQuantity"] = quantity;
        // Both keys are rewritten so that the case and unit steppers show consistent values on the
        // next render.
        Current["qty"] = Divide4Fix(quantity, purchaseSpec, 1);

        StateHasChanged();
        return Task.CompletedTask;
    }

    private Task InputGiftQuantity(decimal giftQuantity)
    {
        // The gift quantity has no case conversion and is left out of the displayed amount.
        Current["giftReceiveQuantity"] = giftQuantity;

        StateHasChanged();
        return Task.CompletedTask;
    }

    private Task InputQty(decimal qty)
    {
        decimal purchaseSpec = Current.GetValueOrDefault("purchaseSpec").ToDecimal();
        // A missing, zero or negative spec is treated as 1, so the case count is combined with a
        // spec of 1 instead of 0.
        if (purchaseSpec <= 0)
        {
            purchaseSpec = 1;
        }

        Current["receiveQuantity"] = Multiply4Fix(qty, purchaseSpec);
        Current["qty"] = qty;

        StateHasChanged();
        return Task.CompletedTask;
    }

    private Task InputPurPrice(decimal price)
    {
        // After this first edit, PurPrice reads "price" and ignores newPurPrice.
        Current["price"] = price;

        StateHasChanged();
        return Task.CompletedTask;
    }

    private Task InputProductionDate(DateTime? productionDate)
    {
        // Clearing the picker stores today's date rather than null. No StateHasChanged is needed,
        // because the callback is built with EventCallback.Factory.Create with this as receiver,
        // which rerenders the component after it runs.
        Current["productionDate"] = productionDate ?? DateTime.Today;
        return Task.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers are fixed literals, as Blazor's render-tree diffing requires; the
        // content and the footer are handed to PopupLayoutComp as fragments.
        builder.OpenComponent<PopupLayoutComp>(0);
        builder.AddComponentParameter(1, "ShowHeader", false);
        builder.AddComponentParameter(2, "Position", PositionType.Top);
        // The parameterless Close is used here, as for the Cancel button, while confirmation uses
        // Close(true).
        builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
        builder.AddAttribute(4, "Content", (RenderFragment)BuildContent);
        builder.AddAttribute(5, "Footer", (RenderFragment)BuildFooter);
        builder.CloseComponent();
    }

    /// <summary>
    /// 弹窗内容
    /// </summary>
    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-pe-form");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-pe-form__content");
        builder.AddAttribute(5, CssScope);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "b-pe-form__image");
        builder.AddAttribute(8, CssScope);
        builder.OpenComponent<ImgComp>(9);
        builder.AddComponentParameter(10, "ImgUrl", Current.GetValueOrDefault("storageAddress").ToStr());
        builder.AddComponentParameter(11, "ImgDefUrl", "/images/empty/product_image_empty.png");
        builder.AddComponentParameter(12, "Alt", Current.GetValueOrDefault("productName").ToStr());
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "b-pe-form__info");
        builder.AddAttribute(15, CssScope);

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "b-pe-form__name");
        builder.AddAttribute(18, CssScope);
        builder.AddContent(19, Current.GetValueOrDefault("productName"));
        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "b-pe-form__barcode");
        builder.AddAttribute(22, CssScope);
        builder.AddContent(23, Current.GetValueOrDefault("productNo"));
        builder.CloseElement();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "b-pe-form__details");
        builder.AddAttribute(26, CssScope);
        BuildDetailItem(builder, 27, "单位：", Current.GetValueOrDefault("unitName"));
        // The sale price is shown only when the user may view it, and it is rounded through
        // Retain2Fix.
        if (CanViewPrice(PriceType.Sale))
        {
            BuildDetailItem(builder, 28, "售价：", Current.GetValueOrDefault("salePrice").ToDecimal().Retain2Fix());
        }
        BuildDetailItem(builder, 29, "规格：", Current.GetValueOrDefault("specName"));
        if (CanViewPrice(PriceType.Purchase))
        {
            // The amount is PurPrice times the unit quantity, with gifts excluded; it is
            // recomputed on each render, so it follows the steppers as they change.
            BuildDetailItem(builder, 30, "金额：", Multiply2Fix(PurPrice, Current.GetValueOrDefault("receiveQuantity").ToDecimal()));
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "b-pe-form__actions");
        builder.AddAttribute(33, CssScope);

        if (CanViewPrice(PriceType.Purchase))
        {
            // The price stepper is disabled when the setting forbids changing the receipt price or
            // when the user lacks edit rights for purchase prices.
            BuildActionItem(builder, 34, "进价：", null,
                Stepper(PurPrice, !Setting.CanModifyReceiptPrice || !CanEditPrice(PriceType.Purchase), InputPurPrice));
        }
        // The case, unit and gift steppers share the single CanModifyReceiptQuantity switch.
        BuildActionItem(builder, 35, "箱数：", null,
            Stepper(Current.GetValueOrDefault("qty").ToDecimal(), !Setting.CanModifyReceiptQuantity, InputQty));
        // Only the unit quantity stepper asks for autofocus.
        BuildActionItem(builder, 36, "数量：", null,
            Stepper(Current.GetValueOrDefault("receiveQuantity").ToDecimal(), !Setting.CanModifyReceiptQuantity, InputQuantity, true));
        BuildActionItem(builder, 37, "赠送：", null,
            Stepper(Current.GetValueOrDefault("giftReceiveQuantity").ToDecimal(), !Setting.CanModifyReceiptQuantity, InputGiftQuantity));
        // Without a positive validDays the picker is hidden, but GetProductionDate still supplies
        // a date to OnSubmit, which is today's date when none is stored.
        if (Current.GetValueOrDefault("validDays").ToInt() > 0)
        {
            BuildActionItem(builder, 38, "生产日期：", "grid-column: span 2; margin-top: 0.375rem;", BuildProductionDatePicker);
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// 弹窗底部按钮
    /// </summary>
    private void BuildFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "m-action-bar");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "button");
        builder.AddAttribute(4, "class", "m-action-bar__btn m-action-bar__btn--cancel");
        // Cancel closes without the confirmed flag and never calls OnSubmit.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close()));
        builder.AddAttribute(6, CssScope);
        builder.AddContent(7, "取消");
        builder.CloseElement();

        builder.OpenElement(8, "button");
        builder.AddAttribute(9, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The confirm button runs the same OnEnter path as the shortcut-key handling enabled
        // above.
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
        builder.AddAttribute(11, CssScope);
        builder.AddContent(12, "确定");
        builder.CloseElement();

        builder.CloseElement();
    }

    private static void BuildDetailItem(RenderTreeBuilder builder, int sequence, string label, object value)
    {
        // The region gives each item its own sequence space, so the inner numbers starting at 0
        // never clash with the caller's, and the conditionally skipped items (28, 30) do not
        // disturb diffing.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-pe-form__detail-item");
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "label");
        builder.AddAttribute(4, "class", "b-pe-form__detail-label");
        builder.AddAttribute(5, CssScope);
        builder.AddContent(6, label);
        builder.CloseElement();
        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "class", "b-pe-form__detail-value");
        builder.AddAttribute(9, CssScope);
        builder.AddContent(10, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private static void BuildActionItem(RenderTreeBuilder builder, int sequence, string label, string style, RenderFragment control)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-pe-form__atcion-item");
        // The style attribute is added only when one is given; otherwise sequence 2 is simply
        // skipped.
        if (style != null)
        {
            builder.AddAttribute(2, "style", style);
        }
        builder.AddAttribute(3, CssScope);
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "b-pe-form__atcion-label");
        builder.AddAttribute(6, CssScope);
        builder.AddContent(7, label);
        builder.CloseElement();
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "b-pe-form__atcion-control");
        builder.AddAttribute(10, CssScope);
        builder.AddContent(11, control);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds a fragment that captures the value, the disabled flag and the handler. Every stepper
    /// has a minimum of 0 and the four-decimal format, and its changes flow back through the given
    /// Input method.
    /// </summary>
    private static RenderFragment Stepper(decimal value, bool disabled, Func<decimal, Task> onValueChanged, bool autoFocus = false) => builder =>
    {
        builder.OpenComponent<StepperComp>(0);
        if (autoFocus)
        {
            builder.AddComponentParameter(1, "AutoFocus", true);
        }
        builder.AddComponentParameter(2, "Type", NumberInputType.Style3);
        builder.AddComponentParameter(3, "Format", NumberInputFormat.Decimal4);
        builder.AddComponentParameter(4, "Min", (decimal?)0m);
        builder.AddComponentParameter(5, "Disabled", disabled);
        builder.AddComponentParameter(6, "Value", value);
        builder.AddComponentParameter(7, "OnValueChanged", onValueChanged);
        builder.CloseComponent();
    };

    private void BuildProductionDatePicker(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDatePicker>(0);
        builder.AddComponentParameter(1, "Class", "b-pe-form__mud-date-picker");
        builder.AddComponentParameter(2, "PickerVariant", MudBlazor.PickerVariant.Dialog);
        // An unset date is displayed as today, though nothing is written into Current until the
        // user picks a date.
        builder.AddComponentParameter(3, "Date", (DateTime?)GetProductionDate());
        builder.AddComponentParameter(4, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, new Func<DateTime?, Task>(InputProductionDate)));
        builder.AddComponentParameter(5, "Placeholder", "请选择");
        builder.AddComponentParameter(6, "DateFormat", "yyyy-MM-dd");
        builder.AddComponentParameter(7, "AdornmentIcon", "iconfont icon-calendar");
        builder.AddComponentParameter(8, "IconSize", MudBlazor.Size.Small);
        builder.AddComponentParameter(9, "Underline", false);
        builder.AddComponentParameter(10, "Error", false);
        builder.CloseComponent();
    }

}
