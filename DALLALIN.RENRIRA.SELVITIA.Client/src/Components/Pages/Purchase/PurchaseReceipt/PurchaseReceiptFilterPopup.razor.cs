/*
 * Renders a filter popup for a query request. The popup layout holds a column of titled filter
 * items, and each item binds one editor to a field of RequestData. The editors write their values
 * straight onto RequestData as the user changes them, but the parent is notified through
 * RequestDataChanged only when the footer's reset or confirm button is pressed. Confirm also hands
 * the request to OnSearch and closes the popup, while reset leaves the popup open and starts no
 * search.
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

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt
{
    /// <summary>
    /// 采购入库单筛选组件
    /// </summary>
    public class PurchaseReceiptFilterPopup : BaseOverlayComp
    {
        /// <summary>
        /// 传入参数
        /// </summary>
        [Parameter]
        public PurchaseTicketQueryRequest RequestData { get; set; }

        /// <summary>
        /// 值变更事件
        /// </summary>
        [Parameter]
        public EventCallback<PurchaseTicketQueryRequest> RequestDataChanged { get; set; }

        /// <summary>
        /// 搜索事件
        /// </summary>
        [Parameter]
        public Func<PurchaseTicketQueryRequest, Task>? OnSearch { get; set; }

        /// <summary>
        /// Confirm handler. It first pushes RequestData to the parent, then passes the same object
        /// to OnSearch if one is set, and closes the popup last. If OnSearch is null, the parent is
        /// still notified and the popup still closes, but no search is started.
        /// </summary>
        protected override async Task OnEnter()
        {
            await RequestDataChanged.InvokeAsync(RequestData);
            OnSearch?.Invoke(RequestData);
            await Close();
        }

        /// <summary>
        /// Reset handler. It calls Init on the bound request and then notifies the parent with that
        /// request, so a bound parent sees the reinitialised values while the popup stays open.
        /// </summary>
        private async Task Reset()
        {
            RequestData.Init();
            await RequestDataChanged.InvokeAsync(RequestData);
        }

        /// <summary>
        /// Fills the popup layout's slots. OnClose is wired to Close, so closing from the layout
        /// skips the parent notification and the search that confirm performs. Content and Footer
        /// are passed as method groups that are rendered on demand.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddAttribute(1, "Style", "height: 70vh;");
            builder.AddAttribute(2, "Title", "筛选");
            builder.AddAttribute(3, "OnClose", new Func<Task>(Close));
            builder.AddAttribute(4, "Content", (RenderFragment)BuildContent);
            builder.AddAttribute(5, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FilterLayoutComp>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildFilterItems);
            builder.CloseComponent();
        }

        /// <summary>
        /// Each filter item receives a base sequence 10 apart, and AddFilterItem uses base, base+1
        /// and base+2, so the items never reuse a sequence number. The change callbacks take this
        /// as receiver, so each event is routed through this component.
        /// </summary>
        private void BuildFilterItems(RenderTreeBuilder builder)
        {
            // This shortcut picker binds the non-nullable startTime/endTime pair, which is a
            // separate set of fields from the nullable StarTime/EndTime pair bound by the range
            // picker below.
            AddFilterItem(builder, 0, "快捷日期", content =>
            {
                content.OpenComponent<DateShortcutComp>(0);
                content.AddAttribute(1, "Type", TagType.Filter);
                content.AddAttribute(2, "StartTime", RequestData.startTime);
                content.AddAttribute(3, "StartTimeChanged",
                    EventCallback.Factory.Create<DateTime>(this, value => RequestData.startTime = value));
                content.AddAttribute(4, "EndTime", RequestData.endTime);
                content.AddAttribute(5, "EndTimeChanged",
                    EventCallback.Factory.Create<DateTime>(this, value => RequestData.endTime = value));
                content.CloseComponent();
            });

            // This range picker uses nullable dates, so clearing it can store null into StarTime
            // or EndTime.
            AddFilterItem(builder, 10, "日期区间", content =>
            {
                content.OpenComponent<DateRangeComp>(0);
                content.AddAttribute(1, "Type", DateRangeType.Filter);
                content.AddAttribute(2, "StarDate", RequestData.StarTime);
                content.AddAttribute(3, "StarDateChanged",
                    EventCallback.Factory.Create<DateTime?>(this, value => RequestData.StarTime = value));
                content.AddAttribute(4, "EndDate", RequestData.EndTime);
                content.AddAttribute(5, "EndDateChanged",
                    EventCallback.Factory.Create<DateTime?>(this, value => RequestData.EndTime = value));
                content.CloseComponent();
            });

            // The employee selector exchanges a string value, which is stored as is in setMan.
            AddFilterItem(builder, 20, "制单人", content =>
            {
                content.OpenComponent<FieldSelectWorkerByNoComp>(0);
                content.AddAttribute(1, "Placeholder", "选择员工");
                content.AddAttribute(2, "Type", FieldSelectType.Filter);
                content.AddAttribute(3, "SelectedValue", RequestData.setMan);
                content.AddAttribute(4, "SelectedValueChanged",
                    EventCallback.Factory.Create<string>(this, value => RequestData.setMan = value));
                content.CloseComponent();
            });

            // Supplier and warehouse selectors exchange long ids that are written directly into
            // supplierId and warehouseId.
            AddFilterItem(builder, 30, "供应商", content =>
            {
                content.OpenComponent<FieldSelectSupplierComp>(0);
                content.AddAttribute(1, "Type", FieldSelectType.Filter);
                content.AddAttribute(2, "Placeholder", "选择供应商");
                content.AddAttribute(3, "SelectedValue", RequestData.supplierId);
                content.AddAttribute(4, "SelectedValueChanged",
                    EventCallback.Factory.Create<long>(this, value => RequestData.supplierId = value));
                content.CloseComponent();
            });

            AddFilterItem(builder, 40, "仓库", content =>
            {
                content.OpenComponent<FieldSelectWarehouseComp>(0);
                content.AddAttribute(1, "Type", FieldSelectType.Filter);
                content.AddAttribute(2, "Placeholder", "选择仓库");
                content.AddAttribute(3, "SelectedValue", RequestData.warehouseId);
                content.AddAttribute(4, "SelectedValueChanged",
                    EventCallback.Factory.Create<long>(this, value => RequestData.warehouseId = value));
                content.CloseComponent();
            });

            // The document status tags offer the choices from AllRefStatusForReturn, and the
            // selected int value is stored in refStatus.
            AddFilterItem(builder, 50, "单据状态", content =>
            {
                content.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(0);
                content.AddAttribute(1, "Type", TagType.Filter);
                content.AddAttribute(2, "Items", BusinessDefData.AllRefStatusForReturn);
                content.AddAttribute(3, "SelectValue", RequestData.refStatus);
                content.AddAttribute(4, "SelectValueChanged",
                    EventCallback.Factory.Create<int>(this, value => RequestData.refStatus = value));
                content.CloseComponent();
            });

            // The audit status tags draw from AllAuditStatus and write into status, a different
            // field from the refStatus used by the tags above.
            AddFilterItem(builder, 60, "审核状态", content =>
            {
                content.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(0);
                content.AddAttribute(1, "Type", TagType.Filter);
                content.AddAttribute(2, "Items", BusinessDefData.AllAuditStatus);
                content.AddAttribute(3, "SelectValue", RequestData.status);
                content.AddAttribute(4, "SelectValueChanged",
                    EventCallback.Factory.Create<int>(this, value => RequestData.status = value));
                content.CloseComponent();
            });
        }

        /// <summary>
        /// Wraps a content fragment in a titled FilterItemComp. It uses three consecutive sequence
        /// numbers starting at the given one, so callers must leave a gap of at least three. For
        /// example, a base of 30 uses 30, 31 and 32.
        /// </summary>
        private static void AddFilterItem(RenderTreeBuilder builder, int sequence, string title, RenderFragment content)
        {
            builder.OpenComponent<FilterItemComp>(sequence);
            builder.AddAttribute(sequence + 1, "Title", title);
            builder.AddAttribute(sequence + 2, "Content", content);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the action bar with the reset button on sequences 2–5 and the confirm button on
        /// sequences 6–9. Both buttons wrap their handlers in EventCallbacks with this as receiver,
        /// so the click events are routed through this component.
        /// </summary>
        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "m-action-bar");

            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Reset));
            builder.AddContent(5, "重置");
            builder.CloseElement();

            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddContent(9, "确定");
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
