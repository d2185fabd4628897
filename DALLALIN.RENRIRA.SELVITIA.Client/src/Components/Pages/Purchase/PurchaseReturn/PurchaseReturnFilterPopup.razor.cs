/*
 * Renders a filter popup for purchase return tickets by writing its render tree by hand. The popup
 * layout shows six filter items as its content and a footer with reset and confirm buttons. Each
 * filter control writes its value straight into the shared RequestData object through its change
 * callback, so the parent's request object is edited in place while the popup is open. Reset calls
 * Init on that object and notifies the parent. Confirm notifies the parent, starts OnSearch with
 * the same object, then closes the overlay.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn
{
    /// <summary>
    /// 采购退货单筛选弹窗
    /// </summary>
    public class PurchaseReturnFilterPopup : BaseOverlayComp
    {
        /// <summary>
        /// 样式隔离标识
        /// </summary>
        private const string CssScope = "b-p8h89zydh2";

        /// <summary>
        /// 筛选数据源
        /// </summary>
        [Parameter]
        public PurchaseTicketQueryRequest RequestData { get; set; }
        /// <summary>
        /// 筛选数据源
        /// </summary>
        [Parameter]
        public EventCallback<PurchaseTicketQueryRequest> RequestDataChanged { get; set; }
        /// <summary>
        /// 搜索事件
        /// </summary>
        [Parameter]
        public Func<PurchaseTicketQueryRequest, Task> OnSearch { get; set; }

        /// <summary>
        /// Notifies the bound parent first, then passes the same RequestData to OnSearch, which is
        /// skipped when null. The Task that OnSearch returns is not awaited, so Close runs without
        /// waiting for the search to finish.
        /// </summary>
        protected override async Task OnEnter()
        {
            await RequestDataChanged.InvokeAsync(RequestData);
            OnSearch?.Invoke(RequestData);
            await Close();
        }

        /// <summary>
        /// Init resets the fields on the same instance rather than replacing it, so every filter
        /// control still points at the shared object. The popup stays open, and the event callback
        /// re-renders this component so the controls show the reset values.
        /// </summary>
        private async Task Reset()
        {
            RequestData.Init();
            await RequestDataChanged.InvokeAsync(RequestData);
        }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames from one render to
        /// the next; each call site must keep its number. Content and Footer are delegates to this
        /// class's methods, so they rebuild from the current RequestData whenever the layout
        /// renders them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddComponentParameter(1, "Style", "height: 70vh;");
            builder.AddComponentParameter(2, "Title", "筛选");
            // Wires the layout's own close action to the overlay's Close, so closing this way
            // skips both RequestDataChanged and OnSearch.
            builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
            builder.AddAttribute(4, "Content", (RenderFragment)BuildContent);
            builder.AddAttribute(62, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        /// <summary>
        /// 筛选内容
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FilterLayoutComp>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildFilterItems);
            builder.CloseComponent();
        }

        /// <summary>
        /// 筛选项
        /// </summary>
        private void BuildFilterItems(RenderTreeBuilder builder)
        {
            // 快捷日期
            builder.OpenComponent<FilterItemComp>(7);
            builder.AddComponentParameter(8, "Title", "快捷日期");
            builder.AddAttribute(9, "Content", (RenderFragment)(content =>
            {
                // The shortcut control binds startTime and endTime, which are non-nullable
                // DateTime. The date range control below binds the separate nullable StarTime and
                // EndTime fields.
                content.OpenComponent<DateShortcutComp>(10);
                content.AddComponentParameter(11, "Type", TagType.Filter);
                content.AddComponentParameter(12, "StartTime", RequestData.startTime);
                content.AddComponentParameter(13, "StartTimeChanged",
                    EventCallback.Factory.Create<DateTime>(this, value => RequestData.startTime = value));
                content.AddComponentParameter(14, "EndTime", RequestData.endTime);
                content.AddComponentParameter(15, "EndTimeChanged",
                    EventCallback.Factory.Create<DateTime>(this, value => RequestData.endTime = value));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            // 日期区间
            builder.OpenComponent<FilterItemComp>(17);
            builder.AddComponentParameter(18, "Title", "日期区间");
            builder.AddAttribute(19, "Content", (RenderFragment)(content =>
            {
                content.OpenComponent<DateRangeComp>(20);
                content.AddComponentParameter(21, "Type", DateRangeType.Filter);
                // Null start or end dates pass through unchanged, because the range fields are
                // DateTime? rather than DateTime.
                content.AddComponentParameter(22, "StarDate", RequestData.StarTime);
                content.AddComponentParameter(23, "StarDateChanged",
                    EventCallback.Factory.Create<DateTime?>(this, value => RequestData.StarTime = value));
                content.AddComponentParameter(24, "EndDate", RequestData.EndTime);
                content.AddComponentParameter(25, "EndDateChanged",
                    EventCallback.Factory.Create<DateTime?>(this, value => RequestData.EndTime = value));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            // 制单人
            builder.OpenComponent<FilterItemComp>(27);
            builder.AddComponentParameter(28, "Title", "制单人");
            builder.AddAttribute(29, "Content", (RenderFragment)(content =>
            {
                content.OpenComponent<FieldSelectWorkerByNoComp>(30);
                content.AddComponentParameter(31, "Placeholder", "选择员工");
                content.AddComponentParameter(32, "Type", FieldSelectType.Filter);
                // The creator filter is kept as a string in setMan; whatever the selector reports
                // is stored as is.
                content.AddComponentParameter(33, "SelectedValue", RequestData.setMan);
                content.AddComponentParameter(34, "SelectedValueChanged",
                    EventCallback.Factory.Create<string>(this, value => RequestData.setMan = value));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            // 供应商
            builder.OpenComponent<FilterItemComp>(36);
            builder.AddComponentParameter(37, "Title", "供应商");
            builder.AddAttribute(38, "Content", (RenderFragment)(content =>
            {
                content.OpenComponent<FieldSelectSupplierComp>(39);
                content.AddComponentParameter(40, "Type", FieldSelectType.Filter);
                content.AddComponentParameter(41, "Placeholder", "选择供应商");
                // Supplier and warehouse selections are stored as long ids on the request.
                content.AddComponentParameter(42, "SelectedValue", RequestData.supplierId);
                content.AddComponentParameter(43, "SelectedValueChanged",
                    EventCallback.Factory.Create<long>(this, value => RequestData.supplierId = value));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            // 仓库
            builder.OpenComponent<FilterItemComp>(45);
            builder.AddComponentParameter(46, "Title", "选择仓库");
            builder.AddAttribute(47, "Content", (RenderFragment)(content =>
            {
                content.OpenComponent<FieldSelectWarehouseComp>(48);
                content.AddComponentParameter(49, "Type", FieldSelectType.Filter);
                content.AddComponentParameter(50, "Placeholder", "选择仓库");
                content.AddComponentParameter(51, "SelectedValue", RequestData.warehouseId);
                content.AddComponentParameter(52, "SelectedValueChanged",
                    EventCallback.Factory.Create<long>(this, value => RequestData.warehouseId = value));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            // 审核状态
            builder.OpenComponent<FilterItemComp>(54);
            builder.AddComponentParameter(55, "Title", "审核状态");
            builder.AddAttribute(56, "Content", (RenderFragment)(content =>
            {
                content.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(57);
                content.AddComponentParameter(58, "Type", TagType.Filter);
                // The tag options come from the shared list BusinessDefData.AllAuditStatus, whose
                // items pair display text with an int value. The chosen int is written to status.
                content.AddComponentParameter(59, "Items", BusinessDefData.AllAuditStatus);
                content.AddComponentParameter(60, "SelectValue", RequestData.status);
                content.AddComponentParameter(61, "SelectValueChanged",
                    EventCallback.Factory.Create<int>(this, value => RequestData.status = value));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// 底部操作栏
        /// </summary>
        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "m-action-bar");
            // AddAttribute with only a name adds a boolean-true attribute, which renders as a bare
            // attribute named CssScope. Scoped CSS selectors match on that attribute, so every
            // styled element here carries it.
            builder.AddAttribute(65, CssScope);

            builder.OpenElement(66, "button");
            builder.AddAttribute(67, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            // Reset takes no arguments, so the factory overload for a parameterless Func of Task
            // is used and the MouseEventArgs is ignored.
            builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Reset));
            builder.AddAttribute(69, CssScope);
            // AddMarkupContent inserts the text as raw markup; here it is only the button label.
            builder.AddMarkupContent(70, "重置");
            builder.CloseElement();

            builder.OpenElement(72, "button");
            builder.AddAttribute(73, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Confirm reuses OnEnter, so a button click and the overlay's enter action run the
            // same notify, search and close sequence.
            builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddAttribute(75, CssScope);
            builder.AddMarkupContent(76, "确定");
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
