/*
 * Renders a paged list of inventory check sheets with a keyword search box, an audit-status tag
 * filter, a filter popup and a button that opens the add page. All query state lives in one
 * InventoryListRequest. The search box, the tags and the popup write into it. OnSearch (back to
 * page 1) or OnPaging (page stepped) then hands it to QueryData, which calls the service and
 * merges the reply into Result through RefreshPageData. The render tree is written by hand with
 * fixed sequence numbers, and the elements carry the CssScope attribute so scoped styles match.
 * Choosing a row opens that sheet's detail page by its id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryCheck;

/// <summary>
/// 盘点单-列表页面
/// </summary>
[LayoutAttribute(typeof(NormalLayout))]
[Route("/inventory/check/list")]
public class InventoryCheckListPage : BasePage
{
    /// <summary>
    /// Added as a value-less attribute on each element and also spelled out literally inside the
    /// raw markup strings, so a change here must be repeated in those strings or the markup loses
    /// its scoped styles.
    /// </summary>
    private const string CssScope = "b-xy7x47a07m";

    [Inject]
    private InventoryCheckService InventoryCheckService { get; set; }

    /// <summary>
    /// Shared query state: checkNo holds the keyword, status the selected tag and pageNumber the
    /// current page. Every search and paging call sends this same instance.
    /// </summary>
    private InventoryListRequest RequestData { get; set; } = new();
    /// <summary>
    /// Rows arrive as untyped dictionaries and are read by key ("id", "no", "status", "checkNo",
    /// "setDate" and others), so a renamed field in the reply shows up as an empty value rather
    /// than an error.
    /// </summary>
    private PageData<Dictionary<string, object>> Result { get; set; } = new();

    /// <summary>
    /// 页面初始化
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Prefills the keyword from the "keyword" query-string value so a link can open the list
        // already filtered. A missing value becomes an empty string.
        RequestData.checkNo = NavigationManager.GetQueryString("keyword") ?? string.Empty;
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// 翻页
    /// </summary>
    private async Task OnPaging(int step)
    {
        // The step is added as given, with no bounds check here. For example, page 2 with step 1
        // requests page 3.
        RequestData.pageNumber += step;
        await QueryData();
    }

    /// <summary>
    /// 查询
    /// </summary>
    private async Task OnSearch()
    {
        // A new search restarts at page 1 so that a page number left over from an earlier filter
        // is not reused.
        RequestData.pageNumber = 1;
        await QueryData();
    }

    /// <summary>
    /// 查询数据
    /// </summary>
    private async Task QueryData()
    {
        // The previous Result and the request are both passed to RefreshPageData, so how a new
        // page combines with the rows already shown is decided there. StateHasChanged re-renders
        // once Result has been replaced.
        await InvokeInLoading(async () =>
        {
            var data = await InventoryCheckService.InventoryCheckLists(RequestData);
            Result = RefreshPageData(Result, data, RequestData);
            StateHasChanged();
        });
    }

    /// <summary>
    /// 选择单条数据
    /// </summary>
    private async Task OnChangedItem(Dictionary<string, object> dic)
    {
        // The row's "id" goes through ToLong, so a row without that key navigates to whatever id
        // ToLong yields for null.
        var id = dic.GetValueOrDefault("id").ToLong();
        await NavigateTo($"inventory/check/detail/{id}");
    }

    /// <summary>
    /// 显示筛选弹窗
    /// </summary>
    private async Task ShowFilterPopup()
    {
        // The popup edits a deep clone, so RequestData changes only when RequestDataChanged
        // assigns the edited copy back. The OnSearch callback ignores the request it is given and
        // searches with the current RequestData.
        await OverlayCompService.ShowPopupAsync<InventoryCheckFilterPopup>(new()
        {
            [nameof(InventoryCheckFilterPopup.RequestData)] = RequestData.DeepCloneByEmit(),
            [nameof(InventoryCheckFilterPopup.RequestDataChanged)] = EventCallback.Factory.Create<InventoryListRequest>(this, r => RequestData = r),
            [nameof(InventoryCheckFilterPopup.OnSearch)] = new Func<InventoryListRequest, Task>(r => OnSearch()),
        });
    }

    /// <summary>
    /// 页面布局
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that Blazor uses to diff renders. Numbers 45–109 are
        // used by BuildOrderItem and AddDetailField, which is why this method jumps from 41 to
        // 110.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-ol-page");
        builder.AddAttribute(2, CssScope);

        // 头部
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-ol-page__header");
        builder.AddAttribute(5, CssScope);
        builder.OpenComponent<NavBarComp>(6);
        builder.AddComponentParameter(7, "Title", "存货盘点单");
        builder.AddComponentParameter(8, "BackUrl", "business");
        // Fills the nav bar's NavBarRight slot with the filter button, which opens
        // ShowFilterPopup.
        builder.AddAttribute(9, "NavBarRight", (RenderFragment)(navBuilder =>
        {
            navBuilder.OpenElement(10, "button");
            navBuilder.AddAttribute(11, "class", "m-filter-btn");
            navBuilder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ShowFilterPopup)));
            navBuilder.AddAttribute(13, CssScope);
            navBuilder.AddMarkupContent(14, "<span class=\"m-filter-btn__text\" b-xy7x47a07m>筛选</span>\n                    <i class=\"m-filter-btn__icon iconfont icon-triangle-down\" b-xy7x47a07m></i>");
            navBuilder.CloseElement();
        }));
        builder.AddComponentReferenceCapture(15, value => RefNavBarComp = (NavBarComp)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(16, "\n    ");

        // 内容
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "b-ol-page__content");
        builder.AddAttribute(19, CssScope);

        builder.OpenComponent<SearchComp>(20);
        builder.AddComponentParameter(21, "Icon", TextInputIcon.Search);
        builder.AddComponentParameter(22, "Placeholder", "批号、盘点单号、商品条码");
        // The submitted string is ignored because ValueChanged has already copied the typed text
        // into checkNo. Submitting only restarts the search at page 1.
        builder.AddComponentParameter(23, "OnSubmit", EventCallback.Factory.Create<string>(this, new Func<string, Task>(async value => await OnSearch())));
        builder.AddComponentParameter(24, "Value", RequestData.checkNo);
        builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(value => RequestData.checkNo = value)));
        builder.CloseComponent();
        builder.AddMarkupContent(26, "\n        ");

        // Status tags come from BusinessDefData.AllAuditStatus. SelectValueChanged stores the
        // chosen value in RequestData.status, and OnSelectedCallback runs a page-1 search with
        // whatever status RequestData holds at that moment.
        builder.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(27);
        builder.AddComponentParameter(28, "Type", TagType.Style1);
        builder.AddComponentParameter(29, "Items", BusinessDefData.AllAuditStatus);
        builder.AddComponentParameter(30, "OnSelectedCallback", new Func<TextValueVModel<int>, Task>(async value => await OnSearch()));
        builder.AddComponentParameter(31, "SelectValue", RequestData.status);
        builder.AddComponentParameter(32, "SelectValueChanged", EventCallback.Factory.Create<int>(this, new Action<int>(value => RequestData.status = value)));
        builder.CloseComponent();
        builder.AddMarkupContent(33, "\n        ");

        // ListPagingComp shows Result, calls OnPaging with a step to change page, and calls
        // OnChangedItem with the row that was picked.
        builder.OpenComponent<ListPagingComp<Dictionary<string, object>>>(34);
        builder.AddComponentParameter(35, "Class", "flex-1");
        builder.AddComponentParameter(36, "ListClass", "b-order-list");
        builder.AddComponentParameter(37, "ItemClass", "b-order-item");
        builder.AddComponentParameter(38, "PageData", Result);
        builder.AddComponentParameter(39, "OnPaging", new Func<int, Task>(OnPaging));
        builder.AddComponentParameter(40, "OnChangedItem", new Func<Dictionary<string, object>, Task>(OnChangedItem));
        // Each row is wrapped in ListItemTemplate, and its inner content is drawn by
        // BuildOrderItem.
        builder.AddAttribute(41, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder =>
        {
            itemBuilder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(42);
            itemBuilder.AddComponentParameter(43, "Item", item);
            itemBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(contentBuilder => BuildOrderItem(contentBuilder, item)));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(110, "\n    ");

        // 底部
        builder.OpenElement(111, "div");
        builder.AddAttribute(112, "class", "b-ol-page__footer");
        builder.AddAttribute(113, CssScope);
        builder.OpenElement(114, "div");
        builder.AddAttribute(115, "class", "m-action-bar");
        builder.AddAttribute(116, CssScope);
        builder.OpenElement(117, "button");
        builder.AddAttribute(118, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        builder.AddAttribute(119, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(async () => await NavigateTo("inventory/check/add"))));
        builder.AddAttribute(120, CssScope);
        builder.AddMarkupContent(121, "\n                新增存货盘点单\n            ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// 列表单条数据布局
    /// </summary>
    private static void BuildOrderItem(RenderTreeBuilder builder, Dictionary<string, object> item)
    {
        // Static, so it can read only the row it is given. It uses sequence numbers 45–109, which
        // BuildRenderTree must not reuse.
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "d-flex justify-space-between align-center");
        builder.AddAttribute(47, CssScope);
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "b-order-item__no");
        builder.AddAttribute(50, CssScope);
        builder.AddContent(51, item.GetValueOrDefault("no"));
        builder.CloseElement();

        // Status 0 gets the danger style and any other value gets the success style. The text
        // comes from GetAuditStatusName in both cases. For example, status 1 is shown in the
        // success style.
        var status = item.GetValueOrDefault("status").ToInt();
        var statusName = BusinessDefData.GetAuditStatusName(status);
        if (status == 0)
        {
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "b-order-item__audit-status b-order-item__audit-status--danger");
            builder.AddAttribute(54, CssScope);
            builder.AddContent(55, statusName);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "b-order-item__audit-status b-order-item__audit-status--success");
            builder.AddAttribute(58, CssScope);
            builder.AddContent(59, statusName);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(60, "\n                ");

        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "b-order-item__pd-no");
        builder.AddAttribute(63, CssScope);
        builder.AddMarkupContent(64, "\n                    盘点批号 ");
        builder.AddContent(65, item.GetValueOrDefault("checkNo"));
        builder.CloseElement();
        builder.AddMarkupContent(66, "\n                ");

        builder.OpenElement(67, "div");
        builder.AddAttribute(68, "class", "b-order-item__date");
        builder.AddAttribute(69, CssScope);
        // "setDate" is converted to a DateTime and then formatted, so the shown text depends on
        // those two conversions for odd or missing values.
        builder.AddContent(70, item.GetValueOrDefault("setDate").ToDateTime().ToDateTimeString());
        builder.CloseElement();
        builder.AddMarkupContent(71, "\n                <div class=\"b-order-item__divider\" b-xy7x47a07m></div>\n                ");

        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "b-order-item__detail-fields");
        builder.AddAttribute(74, CssScope);
        // Each AddDetailField call takes eight sequence numbers from its start: 75–82, 84–91,
        // 93–100 and 102–109. The single numbers 83, 92 and 101 left between calls are used by the
        // whitespace markup.
        AddDetailField(builder, 75, "盘点仓库", item.GetValueOrDefault("warehouseName"));
        builder.AddMarkupContent(83, "\n                    ");
        AddDetailField(builder, 84, "盘点范围", BusinessDefData.GetInventoryCheckTypeName(item.GetValueOrDefault("type").ToInt()));
        builder.AddMarkupContent(92, "\n                    ");
        AddDetailField(builder, 93, "制单人", item.GetValueOrDefault("setMan"));
        builder.AddMarkupContent(101, "\n                    ");
        AddDetailField(builder, 102, "备注", item.GetValueOrDefault("description"));
        builder.CloseElement();
    }

    /// <summary>
    /// 明细字段（标签 + 值）
    /// </summary>
    private static void AddDetailField(RenderTreeBuilder builder, int sequence, string label, object? value)
    {
        // Uses sequence through sequence + 7, so a caller must leave eight consecutive numbers
        // free for each field.
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "b-order-item__detail-field");
        builder.AddAttribute(sequence + 2, CssScope);
        builder.AddMarkupContent(sequence + 3, $"<label class=\"b-order-item__detail-label\" {CssScope}>{label}</label>\n                        ");
        builder.OpenElement(sequence + 4, "span");
        builder.AddAttribute(sequence + 5, "class", "b-order-item__detail-value");
        builder.AddAttribute(sequence + 6, CssScope);
        builder.AddContent(sequence + 7, value);
        builder.CloseElement();
        builder.CloseElement();
    }
}
