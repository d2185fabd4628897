/*
 * Renders a filter popup for wholesale return queries by building the Blazor render tree by hand,
 * and edits the parent's WholesaleReturnQueryRequest in place. BuildRenderTree places the content
 * and footer fragments into PopupLayoutComp. BuildFilterContent binds four filter rows to fields
 * of RequestData, and BuildFooter wires up the reset and confirm buttons. Child callbacks write
 * directly into RequestData, so the parent's object changes before anything is confirmed.
 * Confirming then raises RequestDataChanged, starts OnSearch and closes the popup, while Reset
 * clears the request, notifies the parent and leaves the popup open.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Business;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn
{
    /// <summary>
    /// 批发退货-筛选弹窗
    /// </summary>
    public class WholesaleReturnFilterPopup : BaseOverlayComp
    {
        /// <summary>
        /// The scope attribute is added to each raw element this class emits (the input, the footer
        /// div and both buttons) so that scoped CSS rules match them; components opened here don't
        /// get it.
        /// </summary>
        private const string CssScope = "b-9hx81rlz2v";

        [Parameter]
        public WholesaleReturnQueryRequest RequestData { get; set; }

        [Parameter]
        public EventCallback<WholesaleReturnQueryRequest> RequestDataChanged { get; set; }

        /// <summary>
        /// Optional; when it is null, confirming only notifies the parent and closes.
        /// </summary>
        [Parameter]
        public Func<WholesaleReturnQueryRequest, Task>? OnSearch { get; set; }

        protected override async Task OnEnter()
        {
            // The parent is notified first, then the search is started with the same RequestData
            // instance.
            await RequestDataChanged.InvokeAsync(RequestData);
            // The returned Task is not awaited, so Close runs while the search may still be in
            // progress.
            OnSearch?.Invoke(RequestData);
            await Close();
        }

        private async Task Reset()
        {
            // Init acts on the instance shared with the parent, so the parent's request is cleared
            // too; no search runs until the user confirms.
            RequestData.Init();
            await RequestDataChanged.InvokeAsync(RequestData);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The numbers passed to the builder are fixed sequence numbers that the renderer's
            // diff uses to match frames between renders.
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddComponentParameter(1, "Style", "height: 70vh;");
            builder.AddComponentParameter(2, "Title", "筛选");
            builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
            builder.AddAttribute(4, "Content", (RenderFragment)BuildFilterContent);
            builder.AddAttribute(5, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        private void BuildFilterContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FilterLayoutComp>(0);
            // Each filter row takes its own block of sequence numbers (0, 10, 20, 30), so adding
            // attributes to one row doesn't collide with the next.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(items =>
            {
                // 快捷日期
                items.OpenComponent<FilterItemComp>(0);
                items.AddComponentParameter(1, "Title", "快捷日期");
                items.AddAttribute(2, "Content", (RenderFragment)(content =>
                {
                    content.OpenComponent<DateShortcutComp>(0);
                    content.AddComponentParameter(1, "Type", TagType.Filter);
                    // The shortcut row binds the non-nullable startTime/endTime pair, while the
                    // range row below binds a separate nullable StarTime/EndTime pair; both sets
                    // of fields are kept on the request.
                    content.AddComponentParameter(2, "StartTime", RequestData.startTime);
                    content.AddComponentParameter(3, "StartTimeChanged",
                        EventCallback.Factory.Create<DateTime>(this, value => RequestData.startTime = value));
                    content.AddComponentParameter(4, "EndTime", RequestData.endTime);
                    content.AddComponentParameter(5, "EndTimeChanged",
                        EventCallback.Factory.Create<DateTime>(this, value => RequestData.endTime = value));
                    content.CloseComponent();
                }));
                items.CloseComponent();

                // 日期区间
                items.OpenComponent<FilterItemComp>(10);
                items.AddComponentParameter(11, "Title", "日期区间");
                items.AddAttribute(12, "Content", (RenderFragment)(content =>
                {
                    content.OpenComponent<DateRangeComp>(0);
                    content.AddComponentParameter(1, "Type", DateRangeType.Filter);
                    content.AddComponentParameter(2, "StarDate", RequestData.StarTime);
                    content.AddComponentParameter(3, "StarDateChanged",
                        EventCallback.Factory.Create<DateTime?>(this, value => RequestData.StarTime = value));
                    content.AddComponentParameter(4, "EndDate", RequestData.EndTime);
                    content.AddComponentParameter(5, "EndDateChanged",
                        EventCallback.Factory.Create<DateTime?>(this, value => RequestData.EndTime = value));
                    content.CloseComponent();
                }));
                items.CloseComponent();

                // 客户
                items.OpenComponent<FilterItemComp>(20);
                items.AddComponentParameter(21, "Title", "客户");
                items.AddAttribute(22, "Content", (RenderFragment)(content =>
                {
                    content.OpenElement(0, "input");
                    content.AddAttribute(1, "class", "b-filter-input");
                    content.AddAttribute(2, "placeholder", "请输入客户编号/客户名称/联系人手机号");
                    content.AddAttribute(3, "value", BindConverter.FormatValue(RequestData.customerKeyword));
                    // The binder writes customerKeyword on the DOM change event, which fires when
                    // the input is committed rather than on each keystroke; the current value is
                    // passed as the fallback for a failed conversion.
                    content.AddAttribute(4, "onchange", EventCallback.Factory.CreateBinder<string>(this,
                        value => RequestData.customerKeyword = value, RequestData.customerKeyword));
                    // Marks "value" as the attribute this handler updates, so the renderer keeps
                    // the DOM input's value in step with the field.
                    content.SetUpdatesAttributeName("value");
                    content.AddAttribute(5, CssScope);
                    content.CloseElement();
                }));
                items.CloseComponent();

                // 退款状态
                items.OpenComponent<FilterItemComp>(30);
                items.AddComponentParameter(31, "Title", "退款状态");
                items.AddAttribute(32, "Content", (RenderFragment)(content =>
                {
                    content.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(0);
                    content.AddComponentParameter(1, "Type", TagType.Filter);
                    // The selected int lands in balanceStatus; the options come from
                    // BusinessDefData.AllSettleStatusForReturn.
                    content.AddComponentParameter(2, "Items", BusinessDefData.AllSettleStatusForReturn);
                    content.AddComponentParameter(3, "SelectValue", RequestData.balanceStatus);
                    content.AddComponentParameter(4, "SelectValueChanged",
                        EventCallback.Factory.Create<int>(this, value => RequestData.balanceStatus = value));
                    content.CloseComponent();
                }));
                items.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "m-action-bar");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "button");
            builder.AddAttribute(4, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            // Although it has cancel styling, this button resets the filters instead of closing
            // the popup.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Reset));
            builder.AddAttribute(6, CssScope);
            builder.AddContent(7, "重置");
            builder.CloseElement();

            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Confirm reuses OnEnter, so clicking it notifies the parent, starts the search and
            // closes the popup.
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddAttribute(11, CssScope);
            builder.AddContent(12, "确定");
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
