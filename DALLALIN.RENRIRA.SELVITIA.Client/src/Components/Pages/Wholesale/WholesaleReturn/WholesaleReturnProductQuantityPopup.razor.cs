/*
 * Edits one wholesale return line in a popup pinned to the top of the screen. It shows the
 * product's image, name, number, unit and spec, plus the sale price when wholesale prices may be
 * viewed. The user can then set the wholesale price, box count, quantity, gift quantity, amount
 * and, for batch-tracked products, a batch. Every input writes straight into the Current model
 * passed in by the parent, and no copy is taken here, so the parent's object changes as the user
 * types. Box count and amount go through handlers that derive quantity and price from them, while
 * the other inputs assign their field directly. Confirming runs OnEnter, which hands Current to
 * OnSubmit and closes the popup only when that returns true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn;

/// <summary>
/// 批发退货商品数量弹出层
/// </summary>
public class WholesaleReturnProductQuantityPopup : BaseOverlayComp
{
    /// <summary>
    /// 样式隔离标识
    /// </summary>
    const string CssScope = "b-gpldvf0kqx";

    /// <summary>
    /// 实体
    /// </summary>
    [Parameter, EditorRequired]
    public WholesaleTicketProductVModel Current { get; set; }

    /// <summary>
    /// Only CanModifyReturnPrice is read from this, inside PriceDisabled, and that is evaluated
    /// only while prices are shown; it is dereferenced without a null check, so it must be supplied
    /// whenever wholesale prices are viewable.
    /// </summary>
    [Parameter, EditorRequired]
    public WholesaleSettingVModel Setting { get; set; }

    /// <summary>
    /// 提交事件
    /// </summary>
    [Parameter, EditorRequired]
    public Func<WholesaleTicketProductVModel, Task<bool>> OnSubmit { get; set; }

    /// <summary>
    /// 是否开启快捷键
    /// </summary>
    protected override bool EnabledShortcutKey => true;

    /// <summary>
    /// 确定
    /// </summary>
    /// <returns></returns>
    protected override async Task OnEnter()
    {
        // With no OnSubmit handler the popup just closes with true; with a handler, a false result
        // keeps the popup open so the user can correct the inputs.
        if (OnSubmit != null)
        {
            if (await OnSubmit(Current))
            {
                // Close is awaited only after OnSubmit completes, so the parent finishes handling
                // Current before the popup goes away.
                await Close(true);
            }
        }
        else
        {
            await Close(true);
        }
    }

    /// <summary>
    /// Handles the box-count stepper by turning the typed box count into a base quantity using the
    /// product's purchaseSpec. For example, 3 boxes with purchaseSpec 12 sends 3 and 12 to
    /// Multiply4Fix, and its result replaces whatever quantity held.
    /// </summary>
    Task InputQty(decimal qty)
    {
        this.Current.quantity = this.Multiply4Fix(qty, this.Current.purchaseSpec);
        // The stepper calls this as a plain Func rather than an EventCallback, so no automatic
        // re-render follows; this call makes the quantity stepper show the derived value.
        StateHasChanged();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Handles the amount stepper by back-computing the unit price from the entered amount and the
    /// current quantity. For example, an amount of 120 with quantity 40 calls Divide4Fix(120, 40,
    /// 1m). Quantity is read as it stands, so it should be set before the amount for the price to
    /// match.
    /// </summary>
    Task InputAmount(decimal amount)
    {
        this.Current.price = Divide4Fix(amount, Current.quantity, 1m);
        // Same reason as in InputQty: without this the wholesale-price stepper would keep showing
        // the old price.
        StateHasChanged();
        return Task.CompletedTask;
    }

    /// <summary>
    /// 批次选择变更事件
    /// </summary>
    /// <param name="item">批次库存</param>
    /// <returns></returns>
    Task ChangedItemForBatchNo(Model.ViewModels.Inventory.ProductBatchStockVModel item)
    {
        // A null selection returns early and leaves the previous batch number, stock and dates on
        // Current untouched.
        if (item is null)
        {
            return Task.CompletedTask;
        }

        // Copies the chosen batch's number, remaining stock and dates onto the line; batchNo is
        // also written by the picker's SelectedValueChanged, so both paths set it.
        Current.batchNo = item.batchNo;
        Current.warehouseStock = item.remainQuantity;
        Current.productionDate = item.productionDate;
        Current.expiryTime = item.expiryTime;

        return Task.CompletedTask;
    }

    /// <summary>
    /// 是否允许修改价格
    /// </summary>
    bool PriceDisabled => !Setting.CanModifyReturnPrice || !CanEditPrice(PriceType.Wholesale);

    /// <summary>
    /// Wraps the form in PopupLayoutComp with no header, pinned to the top, and passes BuildContent
    /// and BuildFooter as its Content and Footer fragments. The layout's own close action calls
    /// Close without the true flag that confirming passes.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per source position and restart at 0 in each RenderFragment
        // method. Blazor diffs the tree by them, so new elements need fresh, unique constant
        // numbers rather than computed ones.
        builder.OpenComponent<PopupLayoutComp>(0);
        builder.AddComponentParameter(1, "ShowHeader", false);
        builder.AddComponentParameter(2, "Position", PositionType.Top);
        builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
        builder.AddAttribute(4, "Content", (RenderFragment)BuildContent);
        builder.AddAttribute(5, "Footer", (RenderFragment)BuildFooter);
        builder.CloseComponent();
    }

    /// <summary>
    /// 内容区
    /// </summary>
    void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-pe-form b-pe-form--wholesale");
        // The scope attribute is added to every element and embedded in each markup string, so the
        // component's isolated CSS selectors match this hand-built tree.
        builder.AddAttribute(2, CssScope);

        // 商品信息
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-pe-form__content");
        builder.AddAttribute(5, CssScope);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "b-pe-form__image");
        builder.AddAttribute(8, CssScope);
        builder.OpenComponent<ImgComp>(9);
        builder.AddComponentParameter(10, "ImgUrl", Current.storageAddress);
        builder.AddComponentParameter(11, "ImgDefUrl", "/images/empty/product_image_empty.png");
        builder.AddComponentParameter(12, "Alt", Current.productName);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "b-pe-form__info");
        builder.AddAttribute(15, CssScope);

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "b-pe-form__name");
        builder.AddAttribute(18, CssScope);
        builder.AddContent(19, Current.productName);
        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "b-pe-form__barcode");
        builder.AddAttribute(22, CssScope);
        builder.AddContent(23, Current.productNo);
        builder.CloseElement();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "b-pe-form__details");
        builder.AddAttribute(26, CssScope);

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "b-pe-form__detail-item");
        builder.AddAttribute(29, CssScope);
        // AddMarkupContent inserts raw HTML, so only constant label text goes in this way; model
        // values such as unitName go through AddContent, which encodes them.
        builder.AddMarkupContent(30, $"<label class=\"b-pe-form__detail-label\" {CssScope}>单位：</label>");
        builder.OpenElement(31, "span");
        builder.AddAttribute(32, "class", "b-pe-form__detail-value");
        builder.AddAttribute(33, CssScope);
        builder.AddContent(34, Current.unitName);
        builder.CloseElement();
        builder.CloseElement();

        // The sale price row is rendered only when wholesale prices may be viewed; the same check
        // also hides the wholesale-price and amount inputs below.
        if (CanViewPrice(PriceType.Wholesale))
        {
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "b-pe-form__detail-item");
            builder.AddAttribute(37, CssScope);
            builder.AddMarkupContent(38, $"<label class=\"b-pe-form__detail-label\" {CssScope}>售价：</label>");
            builder.OpenElement(39, "span");
            builder.AddAttribute(40, "class", "b-pe-form__detail-value");
            builder.AddAttribute(41, CssScope);
            builder.AddContent(42, Current.salePrice);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "b-pe-form__detail-item");
        builder.AddAttribute(45, CssScope);
        builder.AddMarkupContent(46, $"<label class=\"b-pe-form__detail-label\" {CssScope}>规格：</label>");
        builder.OpenElement(47, "span");
        builder.AddAttribute(48, "class", "b-pe-form__detail-value");
        builder.AddAttribute(49, CssScope);
        builder.AddContent(50, Current.specName);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // 录入区
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "b-pe-form__actions");
        builder.AddAttribute(53, CssScope);

        if (CanViewPrice(PriceType.Wholesale))
        {
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "b-pe-form__atcion-item");
            builder.AddAttribute(56, CssScope);
            builder.AddMarkupContent(57, $"<div class=\"b-pe-form__atcion-label\" {CssScope}>批发价：</div>");
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "b-pe-form__atcion-control");
            builder.AddAttribute(60, CssScope);
            builder.OpenComponent<StepperComp>(61);
            builder.AddComponentParameter(62, "Type", NumberInputType.Style3);
            builder.AddComponentParameter(63, "Format", NumberInputFormat.Decimal4);
            // PriceDisabled is true, locking this stepper, when the setting forbids changing
            // return prices or the user lacks edit rights for wholesale prices.
            builder.AddComponentParameter(64, "Disabled", PriceDisabled);
            builder.AddComponentParameter(65, "Min", (decimal?)0m);
            builder.AddComponentParameter(66, "Value", Current.price);
            // The price stepper writes price directly through an EventCallback tied to this
            // component, which re-renders it after each change; unlike the amount input, nothing
            // else is derived from it here.
            builder.AddComponentParameter(67, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => Current.price = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "b-pe-form__atcion-item");
        builder.AddAttribute(70, CssScope);
        builder.AddMarkupContent(71, $"<div class=\"b-pe-form__atcion-label\" {CssScope}>箱数：</div>");
        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "b-pe-form__atcion-control");
        builder.AddAttribute(74, CssScope);
        builder.OpenComponent<StepperComp>(75);
        builder.AddComponentParameter(76, "Type", NumberInputType.Style3);
        builder.AddComponentParameter(77, "Format", NumberInputFormat.Decimal4);
        builder.AddComponentParameter(78, "Min", (decimal?)0m);
        builder.AddComponentParameter(79, "Value", Current.qty);
        // Box count uses OnValueChanged with InputQty instead of two-way binding, so each change
        // is converted into quantity rather than stored as typed.
        builder.AddComponentParameter(80, "OnValueChanged", new Func<decimal, Task>(InputQty));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(81, "div");
        builder.AddAttribute(82, "class", "b-pe-form__atcion-item");
        builder.AddAttribute(83, CssScope);
        builder.AddMarkupContent(84, $"<div class=\"b-pe-form__atcion-label\" {CssScope}>数量：</div>");
        builder.OpenElement(85, "div");
        builder.AddAttribute(86, "class", "b-pe-form__atcion-control");
        builder.AddAttribute(87, CssScope);
        builder.OpenComponent<StepperComp>(88);
        // AutoFocus is passed as true only to the quantity stepper.
        builder.AddComponentParameter(89, "AutoFocus", true);
        builder.AddComponentParameter(90, "Type", NumberInputType.Style3);
        builder.AddComponentParameter(91, "Format", NumberInputFormat.Decimal4);
        builder.AddComponentParameter(92, "Min", (decimal?)0m);
        builder.AddComponentParameter(93, "Value", Current.quantity);
        // Typing a quantity directly overwrites any value derived from the box count and leaves
        // price as it is.
        builder.AddComponentParameter(94, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => Current.quantity = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "b-pe-form__atcion-item");
        builder.AddAttribute(97, CssScope);
        builder.AddMarkupContent(98, $"<div class=\"b-pe-form__atcion-label\" {CssScope}>赠送：</div>");
        builder.OpenElement(99, "div");
        builder.AddAttribute(100, "class", "b-pe-form__atcion-control");
        builder.AddAttribute(101, CssScope);
        builder.OpenComponent<StepperComp>(102);
        builder.AddComponentParameter(103, "Type", NumberInputType.Style3);
        builder.AddComponentParameter(104, "Format", NumberInputFormat.Decimal4);
        builder.AddComponentParameter(105, "Min", (decimal?)0m);
        builder.AddComponentParameter(106, "Value", Current.giftQuantity);
        // Gift quantity is kept apart from quantity, and nothing is derived from it here.
        builder.AddComponentParameter(107, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => Current.giftQuantity = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        if (CanViewPrice(PriceType.Wholesale))
        {
            builder.OpenElement(108, "div");
            builder.AddAttribute(109, "class", "b-pe-form__atcion-item");
            builder.AddAttribute(110, CssScope);
            builder.AddMarkupContent(111, $"<div class=\"b-pe-form__atcion-label\" {CssScope}>金额：</div>");
            builder.OpenElement(112, "div");
            builder.AddAttribute(113, "class", "b-pe-form__atcion-control");
            builder.AddAttribute(114, CssScope);
            builder.OpenComponent<StepperComp>(115);
            builder.AddComponentParameter(116, "Type", NumberInputType.Style3);
            builder.AddComponentParameter(117, "Format", NumberInputFormat.Decimal4);
            builder.AddComponentParameter(118, "Min", (decimal?)0m);
            builder.AddComponentParameter(119, "Disabled", PriceDisabled);
            builder.AddComponentParameter(120, "Value", Current.amount);
            // Like box count, the amount goes through a handler: InputAmount turns it into a unit
            // price. The same PriceDisabled rule locks this input as the price stepper.
            builder.AddComponentParameter(121, "OnValueChanged", new Func<decimal, Task>(InputAmount));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Only lines whose batchStockFlag is exactly 1 get the batch picker; any other value hides
        // it, and the batch fields keep whatever they came in with.
        if (Current.batchStockFlag == 1)
        {
            builder.OpenElement(122, "div");
            builder.AddAttribute(123, "class", "b-pe-form__atcion-item");
            // The inline grid-column span makes the batch row two grid columns wide, unlike the
            // other input rows.
            builder.AddAttribute(124, "style", "grid-column: span 2; margin-top: 0.1875rem;");
            builder.AddAttribute(125, CssScope);
            builder.AddMarkupContent(126, $"<div class=\"b-pe-form__atcion-label\" {CssScope}>批次：</div>");
            builder.OpenElement(127, "div");
            builder.AddAttribute(128, "class", "b-pe-form__atcion-control");
            builder.AddAttribute(129, CssScope);
            builder.OpenComponent<FieldSelectBatchNoComp>(130);
            builder.AddComponentParameter(131, "Type", FieldSelectType.Style2);
            builder.AddComponentParameter(132, "WarehouseId", Current.warehouseId);
            builder.AddComponentParameter(133, "SpecId", Current.specId);
            // The picker is scoped to the line's warehouse and spec. OnChangedItem copies the
            // batch details onto the line, while SelectedValueChanged keeps batchNo in step with
            // the picker's selected value.
            builder.AddComponentParameter(134, "OnChangedItem", new Func<Model.ViewModels.Inventory.ProductBatchStockVModel, Task>(ChangedItemForBatchNo));
            builder.AddComponentParameter(135, "Placeholder", "请选择批次号");
            builder.AddComponentParameter(136, "SelectedValue", Current.batchNo);
            builder.AddComponentParameter(137, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, value => Current.batchNo = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// 底部操作栏
    /// </summary>
    void BuildFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "m-action-bar");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "button");
        builder.AddAttribute(4, "class", "m-action-bar__btn m-action-bar__btn--cancel");
        // Cancel closes without the true flag and never calls OnSubmit.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close()));
        builder.AddAttribute(6, CssScope);
        builder.AddContent(7, "取消");
        builder.CloseElement();

        builder.OpenElement(8, "button");
        builder.AddAttribute(9, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // Confirm reuses OnEnter, so OnSubmit's result decides whether the popup closes.
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
        builder.AddAttribute(11, CssScope);
        builder.AddContent(12, "确定");
        builder.CloseElement();

        builder.CloseElement();
    }
}
