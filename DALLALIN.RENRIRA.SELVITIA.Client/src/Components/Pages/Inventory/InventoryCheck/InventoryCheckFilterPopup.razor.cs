/*
 * Shows a popup of filters for an inventory-check list request and lets the user confirm or reset
 * them. BuildRenderTree places a PopupLayoutComp whose Content fragment wraps FilterLayoutComp
 * around the filter items, and whose Footer fragment holds the reset and confirm buttons. Each
 * filter control writes its value straight into the RequestData instance, so edits change the
 * caller's object at once. The parent is only notified through RequestDataChanged when Reset or
 * OnEnter runs, and only OnEnter triggers a search and closes the popup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryCheck;

public class InventoryCheckFilterPopup : BaseOverlayComp
{
    /// <summary>
    /// Blazor CSS isolation matches scoped rules by this bare attribute, so each footer element
    /// that needs the scoped styles must carry it.
    /// </summary>
    private const string ScopeAttribute = "b-4ww4qdp38t";

    [Parameter]
    public InventoryListRequest RequestData { get; set; } // 盘点请求数据模型

    [Parameter]
    public EventCallback<InventoryListRequest> RequestDataChanged { get; set; } // 盘点请求数据模型变改事件

    [Parameter]
    public Func<InventoryListRequest, Task> OnSearch { get; set; } // 搜索回调

    /// <summary>
    /// Notifies the parent binding before searching, so the parent holds the edited request when
    /// the search runs. OnSearch is skipped when unset, and its returned Task is not awaited, so
    /// Close proceeds while a search may still be running.
    /// </summary>
    protected override async Task OnEnter()
    {
        await RequestDataChanged.InvokeAsync(RequestData);
        OnSearch?.Invoke(RequestData);
        await Close();
    }

    /// <summary>
    /// Reinitialises the shared request in place and notifies the parent, but leaves the popup open
    /// and runs no search.
    /// </summary>
    private async Task Reset()
    {
        RequestData.Init();
        await RequestDataChanged.InvokeAsync(RequestData);
    }

    /// <summary>
    /// Sequence numbers are fixed literals that the renderer's diff uses to match frames between
    /// renders. Footer takes 53 because Content's nested fragments use 5 to 52, which keeps every
    /// number in the file unique.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PopupLayoutComp>(0);
        builder.AddComponentParameter(1, "Style", "height: 70vh;");
        builder.AddComponentParameter(2, "Title", "筛选");
        // Because the filter controls already write into RequestData, closing from the header
        // keeps those edits in the object but raises neither RequestDataChanged nor OnSearch.
        builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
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
        // The fragment reads RequestData each time it renders, so after Reset the controls show
        // the reinitialised values.
        builder.AddAttribute(9, "Content", (RenderFragment)(content =>
        {
            content.OpenComponent<DateShortcutComp>(10);
            content.AddComponentParameter(11, "Type", TagType.Filter);
            content.AddComponentParameter(12, "StartTime", RequestData.startTime);
            // The shortcut uses startTime and endTime, which are separate from the StarTime and
            // EndTime fields bound by the range control below. Choosing a shortcut here does not
            // update the range fields.
            content.AddComponentParameter(13, "StartTimeChanged", EventCallback.Factory.Create<DateTime>(this, value => RequestData.startTime = value));
            content.AddComponentParameter(14, "EndTime", RequestData.endTime);
            content.AddComponentParameter(15, "EndTimeChanged", EventCallback.Factory.Create<DateTime>(this, value => RequestData.endTime = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(16, "\n            ");

        // 日期区间
        builder.OpenComponent<FilterItemComp>(17);
        builder.AddComponentParameter(18, "Title", "日期区间");
        builder.AddAttribute(19, "Content", (RenderFragment)(content =>
        {
            content.OpenComponent<DateRangeComp>(20);
            content.AddComponentParameter(21, "Type", DateRangeType.Filter);
            content.AddComponentParameter(22, "StarDate", RequestData.StarTime);
            // The range values are nullable, unlike the shortcut dates, so the range can be left
            // empty.
            content.AddComponentParameter(23, "StarDateChanged", EventCallback.Factory.Create<DateTime?>(this, value => RequestData.StarTime = value));
            content.AddComponentParameter(24, "EndDate", RequestData.EndTime);
            content.AddComponentParameter(25, "EndDateChanged", EventCallback.Factory.Create<DateTime?>(this, value => RequestData.EndTime = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(26, "\n            ");

        // 盘点门店
        builder.OpenComponent<FilterItemComp>(27);
        builder.AddComponentParameter(28, "Title", "盘点门店");
        builder.AddAttribute(29, "Content", (RenderFragment)(content =>
        {
            // The store and warehouse filters use the same select component and differ only in the
            // placeholder and the field they write: storeId here, warehouseId below.
            content.OpenComponent<FieldSelectWarehouseComp>(30);
            content.AddComponentParameter(31, "Placeholder", "选择门店");
            content.AddComponentParameter(32, "Type", FieldSelectType.Filter);
            content.AddComponentParameter(33, "SelectedValue", RequestData.storeId);
            content.AddComponentParameter(34, "SelectedValueChanged", EventCallback.Factory.Create<long>(this, value => RequestData.storeId = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(35, "\n            ");

        // 盘点仓库
        builder.OpenComponent<FilterItemComp>(36);
        builder.AddComponentParameter(37, "Title", "盘点仓库");
        builder.AddAttribute(38, "Content", (RenderFragment)(content =>
        {
            content.OpenComponent<FieldSelectWarehouseComp>(39);
            content.AddComponentParameter(40, "Placeholder", "选择仓库");
            content.AddComponentParameter(41, "Type", FieldSelectType.Filter);
            content.AddComponentParameter(42, "SelectedValue", RequestData.warehouseId);
            content.AddComponentParameter(43, "SelectedValueChanged", EventCallback.Factory.Create<long>(this, value => RequestData.warehouseId = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(44, "\n            ");

        // 审核状态
        builder.OpenComponent<FilterItemComp>(45);
        builder.AddComponentParameter(46, "Title", "审核状态");
        builder.AddAttribute(47, "Content", (RenderFragment)(content =>
        {
            // The options come from BusinessDefData.AllAuditStatus as TextValueVModel<int> items,
            // and the selected int is written to RequestData.status.
            content.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(48);
            content.AddComponentParameter(49, "Type", TagType.Filter);
            content.AddComponentParameter(50, "Items", BusinessDefData.AllAuditStatus);
            content.AddComponentParameter(51, "SelectValue", RequestData.status);
            content.AddComponentParameter(52, "SelectValueChanged", EventCallback.Factory.Create<int>(this, value => RequestData.status = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(54, "div");
        builder.AddAttribute(55, "class", "m-action-bar");
        builder.AddAttribute(56, ScopeAttribute);

        builder.OpenElement(57, "button");
        builder.AddAttribute(58, "class", "m-action-bar__btn m-action-bar__btn--cancel");
        // The EventCallback takes this component as its receiver, so the component re-renders
        // after Reset finishes and the controls show the cleared values.
        builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Reset));
        builder.AddAttribute(60, ScopeAttribute);
        builder.AddMarkupContent(61, "重置");
        builder.CloseElement();
        builder.AddMarkupContent(62, "\n            ");

        builder.OpenElement(63, "button");
        builder.AddAttribute(64, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // Confirm runs the same path as OnEnter: notify the parent, search, then close.
        builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
        builder.AddAttribute(66, ScopeAttribute);
        builder.AddMarkupContent(67, "确定");
        builder.CloseElement();

        builder.CloseElement();
    }
}
