/*
 * Builds the filter popup for the stock-take list. It lays out five filter rows (quick date, date
 * range, store, scope and status) inside a popup layout, with reset and confirm buttons in the
 * footer. Each row's change callback writes its value straight into the shared RequestData object.
 * The parent receives that object through RequestDataChanged only when the user resets or
 * confirms. Confirming then runs OnSearch and closes the overlay.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryApply
{
    /// <summary>
    /// 盘点处理  筛选popup
    /// </summary>
    public class InventoryApplyFilterPopup : BaseOverlayComp
    {
        /// <summary>
        /// A valueless attribute name stamped on each footer element so that isolated stylesheet
        /// rules keyed on it match only this component's markup.
        /// </summary>
        private const string CssScope = "b-fdpczpuf78";

        /// <summary>
        /// 请求数据
        /// </summary>
        [Parameter]
        public Model.ViewModels.Api.Inventory.InventoryListRequest RequestData { get; set; } = null!;
        /// <summary>
        /// 请求数据改变
        /// </summary>
        [Parameter]
        public EventCallback<Model.ViewModels.Api.Inventory.InventoryListRequest> RequestDataChanged { get; set; }
        /// <summary>
        /// 查询
        /// </summary>
        [Parameter]
        public Func<Model.ViewModels.Api.Inventory.InventoryListRequest, Task> OnSearch { get; set; } = null!;
        /// <summary>
        /// 确定
        /// </summary>
        protected override async Task OnEnter()
        {
            // The parent is notified first so that its bound copy of the request is current before
            // the search reads it.
            await RequestDataChanged.InvokeAsync(RequestData);
            // The Task returned by OnSearch is not awaited, so Close runs without waiting for the
            // search to finish. The null-conditional call skips the search when no handler was
            // supplied.
            OnSearch?.Invoke(RequestData);
            await Close();
        }

        private async Task Reset()
        {
            // Reset reinitialises the request through its own Init and pushes it to the parent.
            // The popup stays open, so the user can pick new filters before confirming.
            RequestData.Init();
            await RequestDataChanged.InvokeAsync(RequestData);
        }

        /// <summary>
        /// Sequence numbers must stay constant for each frame across renders so the renderer can
        /// diff the tree. They need not be contiguous, which is why Footer uses 53 after Content's
        /// 4.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddComponentParameter(1, "Style", "height: 70vh;");
            builder.AddComponentParameter(2, "Title", "筛选");
            builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
            // Content and Footer are passed as render fragments, so PopupLayoutComp decides where
            // and when each one is rendered.
            builder.AddAttribute(4, "Content", (RenderFragment)BuildContent);
            builder.AddAttribute(53, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FilterLayoutComp>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildFilterItems);
            builder.CloseComponent();
        }

        private void BuildFilterItems(RenderTreeBuilder builder)
        {
            // 快捷日期
            builder.OpenComponent<FilterItemComp>(7);
            builder.AddComponentParameter(8, "Title", "快捷日期");
            // Each row's child is built inside a fragment. It therefore reads RequestData at the
            // moment it renders and picks up values changed since the last render.
            builder.AddAttribute(9, "Content", (RenderFragment)(item =>
            {
                item.OpenComponent<DateShortcutComp>(10);
                item.AddComponentParameter(11, "Type", TagType.Filter);
                item.AddComponentParameter(12, "StartTime", RequestData.startTime);
                item.AddComponentParameter(13, "StartTimeChanged",
                    EventCallback.Factory.Create<DateTime>(this, value => RequestData.startTime = value));
                item.AddComponentParameter(14, "EndTime", RequestData.endTime);
                item.AddComponentParameter(15, "EndTimeChanged",
                    EventCallback.Factory.Create<DateTime>(this, value => RequestData.endTime = value));
                item.CloseComponent();
            }));
            builder.CloseComponent();
            // Only whitespace text between rows, with no effect on the filter values.
            builder.AddMarkupContent(16, "\r\n            ");

            // 日期区间
            builder.OpenComponent<FilterItemComp>(17);
            builder.AddComponentParameter(18, "Title", "日期区间");
            builder.AddAttribute(19, "Content", (RenderFragment)(item =>
            {
                item.OpenComponent<DateRangeComp>(20);
                item.AddComponentParameter(21, "Type", DateRangeType.Filter);
                // This pair binds the nullable StarTime and EndTime, which are separate from the
                // non-nullable startTime and endTime set by the quick-date row above.
                item.AddComponentParameter(22, "StarDate", RequestData.StarTime);
                item.AddComponentParameter(23, "StarDateChanged",
                    EventCallback.Factory.Create<DateTime?>(this, value => RequestData.StarTime = value));
                item.AddComponentParameter(24, "EndDate", RequestData.EndTime);
                item.AddComponentParameter(25, "EndDateChanged",
                    EventCallback.Factory.Create<DateTime?>(this, value => RequestData.EndTime = value));
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(26, "\r\n            ");

            // 盘点门店
            builder.OpenComponent<FilterItemComp>(27);
            builder.AddComponentParameter(28, "Title", "盘点门店");
            builder.AddAttribute(29, "Content", (RenderFragment)(item =>
            {
                item.OpenComponent<FieldSelectStoreComp>(30);
                item.AddComponentParameter(31, "Placeholder", "选择门店");
                item.AddComponentParameter(32, "Type", FieldSelectType.Filter);
                // The selected store id is a long. The callback overwrites storeId with whatever
                // value the store picker reports.
                item.AddComponentParameter(33, "SelectedValue", RequestData.storeId);
                item.AddComponentParameter(34, "SelectedValueChanged",
                    EventCallback.Factory.Create<long>(this, value => RequestData.storeId = value));
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(35, "\r\n            ");

            // 盘点范围
            builder.OpenComponent<FilterItemComp>(36);
            builder.AddComponentParameter(37, "Title", "盘点范围");
            builder.AddAttribute(38, "Content", (RenderFragment)(item =>
            {
                item.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(39);
                item.AddComponentParameter(40, "Type", TagType.Filter);
                // Tag options come from BusinessDefData. The selected int is stored in
                // RequestData.type.
                item.AddComponentParameter(41, "Items", BusinessDefData.AllInventoryCheckType);
                item.AddComponentParameter(42, "SelectValue", RequestData.type);
                item.AddComponentParameter(43, "SelectValueChanged",
                    EventCallback.Factory.Create<int>(this, value => RequestData.type = value));
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(44, "\r\n            ");

            // 盘点状态
            builder.OpenComponent<FilterItemComp>(45);
            builder.AddComponentParameter(46, "Title", "盘点状态");
            builder.AddAttribute(47, "Content", (RenderFragment)(item =>
            {
                item.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(48);
                item.AddComponentParameter(49, "Type", TagType.Filter);
                item.AddComponentParameter(50, "Items", BusinessDefData.AllInventoryCheckStatus);
                // Works the same way as the scope row, but uses the status option list and the
                // status field.
                item.AddComponentParameter(51, "SelectValue", RequestData.status);
                item.AddComponentParameter(52, "SelectValueChanged",
                    EventCallback.Factory.Create<int>(this, value => RequestData.status = value));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "m-action-bar");
            builder.AddAttribute(56, CssScope);

            builder.OpenElement(57, "button");
            builder.AddAttribute(58, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            // The mouse event arguments are discarded. Reset is wrapped so the click handler can
            // await it and trigger a re-render afterwards.
            builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(Reset)));
            builder.AddAttribute(60, CssScope);
            builder.AddMarkupContent(61, "重置");
            builder.CloseElement();
            builder.AddMarkupContent(62, "\r\n            ");

            builder.OpenElement(63, "button");
            builder.AddAttribute(64, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Confirm reuses OnEnter, so clicking this button behaves the same as the overlay's
            // own enter action.
            builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnEnter)));
            builder.AddAttribute(66, CssScope);
            builder.AddMarkupContent(67, "确定");
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
