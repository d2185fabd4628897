/*
 * Shows a popup for editing one purchase-return line, held in the shared Current dictionary that
 * the caller passes in. Each stepper handler writes its value straight into Current and redraws.
 * Case count and unit quantity are kept in step through the purchaseSpec value. Pressing Enter or
 * the confirm button passes the price, both return quantities and the production date to OnSubmit,
 * and the popup closes only when that callback returns true. The render tree is built by hand with
 * fixed sequence numbers, and helper methods add the CSS scope attribute to each element.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using Size = MudBlazor.Size;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn
{
    /// <summary>
    /// 采购退货商品输入框
    /// </summary>
    public class PurchaseReturnProductQuantityPopup : BaseOverlayComp
    {
        /// <summary>
        /// 样式隔离标识
        /// </summary>
        const string CssScope = "b-8fxgtux5ym";

        /// <summary>
        /// 输入商品数据
        /// </summary>
        [Parameter, EditorRequired]
        public required Dictionary<string, object> Current { get; set; }

        /// <summary>
        /// 设置
        /// </summary>
        [Parameter, EditorRequired]
        public required PurchaseSettingVModel Setting { get; set; }

        /// <summary>
        /// 数量输入事件
        /// 进价、数量、赠送数量、生产日期，返回是否可关闭窗口标识
        /// </summary>
        [Parameter, EditorRequired]
        public required Func<Dictionary<string, object>, decimal, decimal, decimal, DateTime, Task<bool>> OnSubmit { get; set; }

        /// <summary>
        /// 启动键盘快捷键
        /// </summary>
        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// 处理回车操作
        /// </summary>
        protected override async Task OnEnter()
        {
            // 如果没有定义回车事件
            if (OnSubmit == null)
            {
                // With no submit callback there is nowhere to send the values, so the popup closes
                // at once.
                await Close(true);
                return;
            }
            // 调用回车事件
            var res = await OnSubmit(Current, PurPrice, Current.GetValueOrDefault("returnQuantity").ToDecimal(), Current.GetValueOrDefault("giftReturnQuantity").ToDecimal(), GetProductionDate());
            // 如果回调告知窗口关闭，才关闭，否则就维持窗口
            if (res)
            {
                // On false the popup stays open, and the edited values remain in Current so the
                // user can correct them.
                await Close(true);
            }
        }

        /// <summary>
        /// 进价
        /// </summary>
        decimal PurPrice
        {
            // The check is on whether the key exists, not on its value. Once InputPurPrice has
            // written "price", that value is used from then on, even if it is 0.
            get
            {
                // 如果有进价，则单价为进价，否则为操作金额单价
                if (Current.ContainsKey("price"))
                {
                    return Current.GetValueOrDefault("price").ToDecimal();
                }
                // Until the user edits the price, the purchase price comes from newPurPrice.
                return Current.GetValueOrDefault("newPurPrice").ToDecimal();
            }
        }

        /// <summary>
        /// 获取生产日期
        /// </summary>
        DateTime GetProductionDate()
        {
            var today = DateTime.Today;
            // A missing value falls back to Consts.NullDate.
            var productionDate = Current.GetValueOrDefault("productionDate").ToDateTime(Consts.NullDate);
            // Any date at or before NullDate counts as unset and becomes today. The submitted date
            // and the picker's displayed date therefore never fall back to NullDate.
            if (productionDate <= Consts.NullDate)
            {
                productionDate = today;
            }
            return productionDate;
        }

        /// <summary>
        /// 数量输入处理
        /// </summary>
        /// <param name="quantity">数量</param>
        Task InputQuantity(decimal quantity)
        {
            // purchaseSpec is the unit-to-case factor. For example, with spec 12, a quantity of 24
            // gives qty = Divide4Fix(24, 12).
            var spec = Current.GetValueOrDefault("purchaseSpec").ToDecimal();
            Current["returnQuantity"] = quantity;
            Current["qty"] = Divide4Fix(quantity, spec);
            // StateHasChanged is called explicitly so the case stepper and the amount row redraw
            // with the derived value.
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// 赠送数量输入处理
        /// </summary>
        /// <param name="giftQuantity">赠送数量</param>
        Task InputGiftQuantity(decimal giftQuantity)
        {
            // Gift quantity has no case counterpart, so it is stored alone.
            Current["giftReturnQuantity"] = giftQuantity;
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// 箱数输入处理
        /// </summary>
        /// <param name="qty">箱数</param>
        Task InputQty(decimal qty)
        {
            var spec = Current.GetValueOrDefault("purchaseSpec").ToDecimal();
            // A spec of zero or less is treated as 1, so the case count and the unit quantity
            // become equal. For example, qty 3 gives returnQuantity Multiply4Fix(3, 1).
            if (spec <= 0)
            {
                spec = 1;
            }
            // With spec 12, entering 2 cases stores returnQuantity = Multiply4Fix(2, 12), which is
            // the value shown in the quantity stepper.
            Current["returnQuantity"] = Multiply4Fix(qty, spec);
            Current["qty"] = qty;
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// 进价输入处理
        /// </summary>
        /// <param name="price">单价</param>
        Task InputPurPrice(decimal price)
        {
            // After this write, PurPrice reads "price", so both the displayed amount and the
            // submitted price follow the edit.
            Current["price"] = price;
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// 批次生产日期输入处理
        /// </summary>
        /// <param name="productionDate">批次生产日期</param>
        Task InputProductionDate(DateTime? productionDate)
        {
            // Clearing the picker stores today instead of null, which matches the default in
            // GetProductionDate.
            Current["productionDate"] = productionDate ?? DateTime.Today;
            return Task.CompletedTask;
        }

        /// <summary>
        /// 构建界面
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The layout gets no header and a top position. Its OnClose is routed to this
            // component's Close.
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddComponentParameter(1, "ShowHeader", false);
            builder.AddComponentParameter(2, "Position", PositionType.Top);
            // The explicit delegate selects the parameterless Close.
            builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
            builder.AddAttribute(4, "Content", (RenderFragment)BuildContent);
            // The footer fragment uses sequence numbers from 150 upward, which keeps them clear of
            // the content range of 5 to 149.
            builder.AddAttribute(150, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        /// <summary>
        /// 打开带样式类的元素
        /// </summary>
        static void OpenScoped(RenderTreeBuilder builder, int sequence, string element, string cssClass)
        {
            // This consumes three sequence numbers (sequence to sequence+2), which is why callers
            // advance by 3 after each call. The element is left open, so the caller must close it.
            builder.OpenElement(sequence, element);
            builder.AddAttribute(sequence + 1, "class", cssClass);
            // The scope attribute is added with no value, so it renders as a bare attribute that
            // matches the scoped stylesheet.
            builder.AddAttribute(sequence + 2, CssScope);
        }

        /// <summary>
        /// 构建内容区
        /// </summary>
        void BuildContent(RenderTreeBuilder builder)
        {
            // The form root and the content wrapper stay open here. The content wrapper closes
            // after the details, and the form root closes at the end of this method.
            OpenScoped(builder, 5, "div", "b-pe-form");
            OpenScoped(builder, 8, "div", "b-pe-form__content");

            // 商品图片
            OpenScoped(builder, 11, "div", "b-pe-form__image");
            builder.OpenComponent<ImgComp>(14);
            builder.AddComponentParameter(15, "ImgUrl", Current.GetValueOrDefault("storageAddress").ToStr());
            // ImgDefUrl gives the fallback image path that ImgComp receives alongside the stored
            // address.
            builder.AddComponentParameter(16, "ImgDefUrl", "/images/empty/product_image_empty.png");
            builder.AddComponentParameter(17, "Alt", Current.GetValueOrDefault("productName").ToStr());
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n");

            // 商品信息
            OpenScoped(builder, 19, "div", "b-pe-form__info");
            OpenScoped(builder, 22, "div", "b-pe-form__name");
            builder.AddContent(25, Current.GetValueOrDefault("productName"));
            builder.CloseElement();
            builder.AddMarkupContent(26, "\n");
            OpenScoped(builder, 27, "div", "b-pe-form__barcode");
            builder.AddContent(30, Current.GetValueOrDefault("productNo"));
            builder.CloseElement();
            builder.AddMarkupContent(31, "\n");

            // Each detail item takes eight sequence numbers, so the items start at 35, 43, 51 and
            // 59. The two conditional price rows keep fixed numbers whether or not they render.
            OpenScoped(builder, 32, "div", "b-pe-form__details");
            BuildDetailItem(builder, 35, "单位：", Current.GetValueOrDefault("unitName"));
            // The sale-price row, like the amount row, depends on permission to view purchase
            // prices.
            if (CanViewPrice(PriceType.PurPrice))
            {
                BuildDetailItem(builder, 43, "售价：", Current.GetValueOrDefault("salePrice").ToDecimal().Retain2Fix());
            }
            BuildDetailItem(builder, 51, "规格：", Current.GetValueOrDefault("specName"));
            if (CanViewPrice(PriceType.PurPrice))
            {
                // The amount is recomputed on every render as PurPrice times returnQuantity, and
                // gift quantity is left out. For example, price 3.5 and quantity 4 give
                // Multiply2Fix(3.5, 4).
                BuildDetailItem(builder, 59, "金额：", Multiply2Fix(PurPrice, Current.GetValueOrDefault("returnQuantity").ToDecimal()));
            }
            builder.CloseElement();
            builder.CloseElement();
            // This closes the content wrapper, so the actions block opened next sits directly in
            // the form root.
            builder.CloseElement();
            builder.AddMarkupContent(67, "\n");

            // 输入区
            OpenScoped(builder, 68, "div", "b-pe-form__actions");
            if (CanViewPrice(PriceType.PurPrice))
            {
                // The price stepper is disabled if the settings forbid changing the return price
                // or the user may not edit purchase prices.
                BuildStepperItem(builder, 71, "进价：", PurPrice, !Setting.CanModifyReturnPrice || !CanEditPrice(PriceType.PurPrice), InputPurPrice);
            }
            // Each stepper takes fifteen sequence numbers, so they start at 71, 86, 101 and 116,
            // and the date block starts at 131. All three quantity steppers share the
            // CanModifyReturnQuantity switch.
            BuildStepperItem(builder, 86, "箱数：", Current.GetValueOrDefault("qty").ToDecimal(), !Setting.CanModifyReturnQuantity, InputQty);
            // Only the unit-quantity stepper gets focus when the popup opens.
            BuildStepperItem(builder, 101, "数量：", Current.GetValueOrDefault("returnQuantity").ToDecimal(), !Setting.CanModifyReturnQuantity, InputQuantity, true);
            BuildStepperItem(builder, 116, "赠送：", Current.GetValueOrDefault("giftReturnQuantity").ToDecimal(), !Setting.CanModifyReturnQuantity, InputGiftQuantity);

            // 有保质期的商品才需要录入生产日期
            if (Current.GetValueOrDefault("validDays").ToInt() > 0)
            {
                // This element is opened by hand instead of with OpenScoped because it also needs
                // a style that spans two grid columns.
                builder.OpenElement(131, "div");
                builder.AddAttribute(132, "class", "b-pe-form__atcion-item");
                builder.AddAttribute(133, "style", "grid-column: span 2; margin-top: 0.375rem;");
                builder.AddAttribute(134, CssScope);
                builder.AddMarkupContent(135, $"<div class=\"b-pe-form__atcion-label\" {CssScope}>生产日期：</div>\n");
                OpenScoped(builder, 136, "div", "b-pe-form__atcion-control");
                builder.OpenComponent<MudDatePicker>(139);
                builder.AddComponentParameter(140, "Class", "b-pe-form__mud-date-picker");
                builder.AddComponentParameter(141, "PickerVariant", PickerVariant.Dialog);
                // An unset date shows as today even though nothing is written to Current until the
                // picker changes. OnEnter still submits today through GetProductionDate.
                builder.AddComponentParameter(142, "Date", (DateTime?)GetProductionDate());
                builder.AddComponentParameter(143, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, new Func<DateTime?, Task>(InputProductionDate)));
                builder.AddComponentParameter(144, "Placeholder", "请选择");
                builder.AddComponentParameter(145, "DateFormat", "yyyy-MM-dd");
                builder.AddComponentParameter(146, "AdornmentIcon", "iconfont icon-calendar");
                builder.AddComponentParameter(147, "IconSize", Size.Small);
                builder.AddComponentParameter(148, "Underline", false);
                builder.AddComponentParameter(149, "Error", false);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// 构建商品明细项
        /// </summary>
        static void BuildDetailItem(RenderTreeBuilder builder, int sequence, string label, object? value)
        {
            // A detail item uses sequence to sequence+7. The label markup takes sequence+3, right
            // after the three numbers OpenScoped consumes.
            OpenScoped(builder, sequence, "div", "b-pe-form__detail-item");
            builder.AddMarkupContent(sequence + 3, $"<label class=\"b-pe-form__detail-label\" {CssScope}>{label}</label>\n");
            OpenScoped(builder, sequence + 4, "span", "b-pe-form__detail-value");
            // The value is added as content, so a null value renders as empty text.
            builder.AddContent(sequence + 7, value);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// 构建数字输入项
        /// </summary>
        static void BuildStepperItem(RenderTreeBuilder builder, int sequence, string label, decimal value, bool disabled, Func<decimal, Task> onValueChanged, bool autoFocus = false)
        {
            // A stepper item uses sequence to sequence+14, and the caller's spacing of 15 depends
            // on this.
            OpenScoped(builder, sequence, "div", "b-pe-form__atcion-item");
            builder.AddMarkupContent(sequence + 3, $"<div class=\"b-pe-form__atcion-label\" {CssScope}>{label}</div>\n");
            OpenScoped(builder, sequence + 4, "div", "b-pe-form__atcion-control");
            builder.OpenComponent<StepperComp>(sequence + 7);
            // AutoFocus is added only when requested, so sequence+8 goes unused otherwise. Gaps
            // between sequence numbers are allowed.
            if (autoFocus)
            {
                builder.AddComponentParameter(sequence + 8, "AutoFocus", true);
            }
            builder.AddComponentParameter(sequence + 9, "Type", NumberInputType.Style3);
            builder.AddComponentParameter(sequence + 10, "Format", NumberInputFormat.Decimal4);
            // Every stepper has a lower bound of zero and uses the Decimal4 format.
            builder.AddComponentParameter(sequence + 11, "Min", (decimal?)0m);
            builder.AddComponentParameter(sequence + 12, "Disabled", disabled);
            builder.AddComponentParameter(sequence + 13, "Value", value);
            builder.AddComponentParameter(sequence + 14, "OnValueChanged", onValueChanged);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// 构建底部按钮
        /// </summary>
        void BuildFooter(RenderTreeBuilder builder)
        {
            OpenScoped(builder, 151, "div", "m-action-bar");

            builder.OpenElement(154, "button");
            builder.AddAttribute(155, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            // Cancel closes without calling OnSubmit. Edits already written into Current stay
            // there.
            builder.AddAttribute(156, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close()));
            builder.AddAttribute(157, CssScope);
            builder.AddMarkupContent(158, "取消");
            builder.CloseElement();
            builder.AddMarkupContent(159, "\n");

            builder.OpenElement(160, "button");
            builder.AddAttribute(161, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Confirm runs the same OnEnter path as the Enter shortcut, so both go through
            // OnSubmit and its close decision.
            builder.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnEnter)));
            builder.AddAttribute(163, CssScope);
            builder.AddMarkupContent(164, "确定");
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
