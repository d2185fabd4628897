/*
 * Shows a paged list of wholesale sell orders with keyword search, an audit-status tag filter and
 * a filter popup, all of which write into one shared WholesaleSellQueryRequest. Every search path
 * goes through OnSearch, which sets the page number back to 1 and then calls QueryData. Paging
 * instead shifts the page number by a step. QueryData sends the request to WholesaleSellService
 * and folds the reply into Result. BuildRenderTree builds the markup by hand, binding the search
 * box and tags two-way to the request and handing Result, OnPaging and OnChangedItem to the paging
 * list; a tapped row opens its detail page and the footer button opens the add page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell;

[Layout(typeof(NormalLayout))]
[Route("/wholesale/sell/list")]
public class WholesaleSellListPage : BasePage
{
    /// <summary>
    /// Added as a valueless attribute to every element and markup snippet this page emits, so CSS
    /// rules scoped to this identifier match them; every emitting call must use the same value or
    /// that element loses its scoped styles.
    /// </summary>
    private const string CssScope = "b-c88bsoo4ub";

    [Inject] private WholesaleSellService WholesaleSellService { get; set; }

    /// <summary>
    /// Single shared query state: the search box, the status tags and the filter popup all write
    /// into it, and both OnSearch and OnPaging read it. A keyword already written through
    /// ValueChanged therefore also goes out with the next paging request, even if it was never
    /// submitted.
    /// </summary>
    private WholesaleSellQueryRequest RequestData { get; set; } = new WholesaleSellQueryRequest();

    /// <summary>
    /// Each row arrives as a string-keyed dictionary, so the item template reads every column by
    /// key ("id", "no", "status", "setDate" and so on) instead of through typed properties.
    /// </summary>
    private PageData<Dictionary<string, object>> Result { get; set; } = new PageData<Dictionary<string, object>>();

    /// <summary>
    /// Adds nothing to the base initialization, and this class starts no query here.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    private async Task OnPaging(int step)
    {
        // The step is added as given, so page 3 with step -1 becomes page 2 and with step +1
        // becomes page 4. No bound check is done here, so the value passed in by the paging
        // component decides the next page.
        RequestData.pageNumber += step;
        await QueryData();
    }

    private async Task OnSearch()
    {
        // A new search starts from page 1, so a narrower filter never asks for a page beyond the
        // end of its own results.
        RequestData.pageNumber = 1;
        await QueryData();
    }

    /// <summary>
    /// 查询数据
    /// </summary>
    /// <returns></returns>
    private async Task QueryData()
    {
        // StateHasChanged is called inside the loading wrapper, so the new Result is rendered as
        // soon as it is assigned.
        await InvokeInLoading(async () =>
        {
            var result = await WholesaleSellService
                .WholesaleSellList(RequestData);
            // RefreshPageData receives the previous Result, the fresh reply and the request that
            // carries the page number. Its return value replaces Result, which the paging list
            // reads through its PageData parameter on the next render.
            Result = RefreshPageData(Result, result, RequestData);
            StateHasChanged();
        });
    }

    /// <summary>
    /// 【列表】选中项
    /// </summary>
    /// <param name="item"></param>
    private async Task OnChangedItem(Dictionary<string, object> item)
    {
        // Reads the row's "id" key, converts it with ToLong and builds a relative route, for
        // example wholesale/sell/detail/42 for id 42.
        await NavigateTo($"wholesale/sell/detail/{item.GetValueOrDefault("id").ToLong()}");
    }

    private async Task ShowFilterPopup()
    {
        // The popup receives a deep copy, so edits made inside it leave RequestData untouched
        // until RequestDataChanged swaps in the edited request. The OnSearch entry ignores its
        // argument and runs this page's OnSearch, which reads RequestData. The popup's edits are
        // therefore searched only if RequestDataChanged has replaced RequestData first.
        var parameters = new Dictionary<string, object>
        {
            { nameof(WholesaleSellFilterPopup.RequestData), RequestData.DeepCloneByEmit() },
            { nameof(WholesaleSellFilterPopup.RequestDataChanged), EventCallback.Factory.Create<WholesaleSellQueryRequest>(this, (r) => RequestData = r) },
            { nameof(WholesaleSellFilterPopup.OnSearch), new Func<WholesaleSellQueryRequest, Task>((r) => OnSearch()) }
        };
        await OverlayCompService.ShowPopupAsync<WholesaleSellFilterPopup>(parameters);
    }

    /// <summary>
    /// Each integer passed to the builder is a fixed sequence number that Blazor uses to match old
    /// and new frames when diffing. Keep them hard-coded and rising in source order; renumbering
    /// them or computing them at runtime can make Blazor rebuild or mismatch elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-ol-page");
        builder.AddAttribute(2, CssScope);

        // 头部
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-ol-page__header");
        builder.AddAttribute(5, CssScope);
        builder.OpenComponent<NavBarComp>(6);
        builder.AddComponentParameter(7, "Title", "批发销售");
        builder.AddComponentParameter(8, "BackUrl", "business");
        // The right-hand slot of the nav bar holds the filter button, whose click opens the filter
        // popup.
        builder.AddAttribute(9, "NavBarRight", (RenderFragment)(navBuilder =>
        {
            navBuilder.OpenElement(10, "button");
            navBuilder.AddAttribute(11, "class", "m-filter-btn");
            navBuilder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowFilterPopup));
            navBuilder.AddAttribute(13, CssScope);
            navBuilder.AddMarkupContent(14, "<span class=\"m-filter-btn__text\" " + CssScope + ">筛选</span>\n                    <i class=\"m-filter-btn__icon iconfont icon-triangle-down\" " + CssScope + "></i>");
            navBuilder.CloseElement();
        }));
        // Stores the rendered NavBarComp in RefNavBarComp, a member inherited from the base page.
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
        builder.AddComponentParameter(22, "Placeholder", "销售单编号/商品条码/商品名称");
        // Submit ignores the submitted text and calls OnSearch, which reads RequestData.keyword.
        // The search therefore uses whatever keyword ValueChanged below last wrote.
        builder.AddComponentParameter(23, "OnSubmit", EventCallback.Factory.Create<string>(this, async (string value) => await OnSearch()));
        builder.AddComponentParameter(24, "Value", RequestData.keyword);
        builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => RequestData.keyword = value));
        builder.CloseComponent();
        builder.AddMarkupContent(26, "\n        ");

        // Tag filter over BusinessDefData.AllAuditStatus, bound two-way to RequestData.status.
        // Selecting a tag triggers OnSearch, which then uses the status that SelectValueChanged
        // last wrote.
        builder.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(27);
        builder.AddComponentParameter(28, "Type", TagType.Style1);
        builder.AddComponentParameter(29, "Items", BusinessDefData.AllAuditStatus);
        builder.AddComponentParameter(30, "OnSelectedCallback", new Func<TextValueVModel<int>, Task>(async (value) => await OnSearch()));
        builder.AddComponentParameter(31, "SelectValue", RequestData.status);
        builder.AddComponentParameter(32, "SelectValueChanged", EventCallback.Factory.Create<int>(this, (int value) => RequestData.status = value));
        builder.CloseComponent();
        builder.AddMarkupContent(33, "\n        ");

        builder.OpenComponent<ListPagingComp<Dictionary<string, object>>>(34);
        builder.AddComponentParameter(35, "Class", "flex-1");
        builder.AddComponentParameter(36, "ListClass", "b-order-list");
        builder.AddComponentParameter(37, "ItemClass", "b-order-item");
        // The list draws Result, calls OnPaging with a step when the page changes and calls
        // OnChangedItem with the tapped row; both handlers are defined above.
        builder.AddComponentParameter(38, "PageData", Result);
        builder.AddComponentParameter(39, "OnPaging", new Func<int, Task>(OnPaging));
        builder.AddComponentParameter(40, "OnChangedItem", new Func<Dictionary<string, object>, Task>(OnChangedItem));
        // Runs once per row: item is that row's dictionary, and every cell below reads one of its
        // keys.
        builder.AddAttribute(41, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder =>
        {
            itemBuilder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(42);
            itemBuilder.AddComponentParameter(43, "Item", item);
            itemBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(content =>
            {
                // 单号与审核状态
                content.OpenElement(45, "div");
                content.AddAttribute(46, "class", "d-flex justify-space-between align-center");
                content.AddAttribute(47, CssScope);
                content.OpenElement(48, "div");
                content.AddAttribute(49, "class", "b-order-item__no");
                content.AddAttribute(50, CssScope);
                content.AddContent(51, item.GetValueOrDefault("no"));
                content.CloseElement();
                // The status is read from the row with ToInt, and the badge text comes from
                // GetAuditStatusName for that value.
                int status = item.GetValueOrDefault("status").ToInt();
                string statusName = BusinessDefData.GetAuditStatusName(status);
                // Status 0 gets the danger modifier, and any other value, for example 1 or 2, gets
                // the success modifier. The two branches use separate sequence ranges (52–55 and
                // 56–59), so the differ treats them as different elements when a row's status
                // changes.
                if (status == 0)
                {
                    content.OpenElement(52, "div");
                    content.AddAttribute(53, "class", "b-order-item__audit-status b-order-item__audit-status--danger");
                    content.AddAttribute(54, CssScope);
                    content.AddContent(55, statusName);
                    content.CloseElement();
                }
                else
                {
                    content.OpenElement(56, "div");
                    content.AddAttribute(57, "class", "b-order-item__audit-status b-order-item__audit-status--success");
                    content.AddAttribute(58, CssScope);
                    content.AddContent(59, statusName);
                    content.CloseElement();
                }
                content.CloseElement();
                content.AddMarkupContent(60, "\n                    ");

                // 制单日期
                content.OpenElement(61, "div");
                content.AddAttribute(62, "class", "b-order-item__date");
                content.AddAttribute(63, CssScope);
                // setDate is converted with ToDateTime and printed with ToDateTimeString.
                content.AddContent(64, item.GetValueOrDefault("setDate").ToDateTime().ToDateTimeString());
                content.CloseElement();
                // The divider is static, so it is emitted as one markup block with the scope
                // attribute spliced into the string.
                content.AddMarkupContent(65, "\n                    <div class=\"b-order-item__divider\" " + CssScope + "></div>\n                    ");

                // 明细字段
                content.OpenElement(66, "div");
                // Grid of six fields: customer and warehouse each span two columns through the
                // colspan-2 modifier, and the other four take one column each.
                content.AddAttribute(67, "class", "b-order-item__detail-fields b-order-item__detail-fields--grid");
                content.AddAttribute(68, CssScope);

                content.OpenElement(69, "div");
                content.AddAttribute(70, "class", "b-order-item__detail-field b-order-item__detail-field--colspan-2");
                content.AddAttribute(71, CssScope);
                content.AddMarkupContent(72, "<label class=\"b-order-item__detail-label\" " + CssScope + ">客户名称</label>\n                            ");
                content.OpenElement(73, "span");
                content.AddAttribute(74, "class", "b-order-item__detail-value");
                content.AddAttribute(75, CssScope);
                content.AddContent(76, item.GetValueOrDefault("customerName"));
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(77, "\n                        ");

                content.OpenElement(78, "div");
                content.AddAttribute(79, "class", "b-order-item__detail-field b-order-item__detail-field--colspan-2");
                content.AddAttribute(80, CssScope);
                content.AddMarkupContent(81, "<label class=\"b-order-item__detail-label\" " + CssScope + ">出货仓库</label>\n                            ");
                content.OpenElement(82, "span");
                content.AddAttribute(83, "class", "b-order-item__detail-value");
                content.AddAttribute(84, CssScope);
                content.AddContent(85, item.GetValueOrDefault("warehouseName"));
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(86, "\n                        ");

                content.OpenElement(87, "div");
                content.AddAttribute(88, "class", "b-order-item__detail-field");
                content.AddAttribute(89, CssScope);
                content.AddMarkupContent(90, "<label class=\"b-order-item__detail-label\" " + CssScope + ">制单人</label>\n                            ");
                content.OpenElement(91, "span");
                content.AddAttribute(92, "class", "b-order-item__detail-value");
                content.AddAttribute(93, CssScope);
                content.AddContent(94, item.GetValueOrDefault("setMan"));
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(95, "\n                        ");

                content.OpenElement(96, "div");
                content.AddAttribute(97, "class", "b-order-item__detail-field");
                content.AddAttribute(98, CssScope);
                content.AddMarkupContent(99, "<label class=\"b-order-item__detail-label\" " + CssScope + ">业务员</label>\n                            ");
                content.OpenElement(100, "span");
                content.AddAttribute(101, "class", "b-order-item__detail-value");
                content.AddAttribute(102, CssScope);
                content.AddContent(103, item.GetValueOrDefault("salesmanName"));
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(104, "\n                        ");

                content.OpenElement(105, "div");
                content.AddAttribute(106, "class", "b-order-item__detail-field");
                content.AddAttribute(107, CssScope);
                content.AddMarkupContent(108, "<label class=\"b-order-item__detail-label\" " + CssScope + ">订货金额</label>\n                            ");
                content.OpenElement(109, "span");
                content.AddAttribute(110, "class", "b-order-item__detail-value");
                content.AddAttribute(111, CssScope);
                // orderAmount is converted with ToDecimal and formatted by Retain2Fix; the sales
                // amount below goes through the same steps on the "amount" key.
                content.AddContent(112, item.GetValueOrDefault("orderAmount").ToDecimal().Retain2Fix());
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(113, "\n                        ");

                content.OpenElement(114, "div");
                content.AddAttribute(115, "class", "b-order-item__detail-field");
                content.AddAttribute(116, CssScope);
                content.AddMarkupContent(117, "<label class=\"b-order-item__detail-label\" " + CssScope + ">销售金额</label>\n                            ");
                content.OpenElement(118, "span");
                content.AddAttribute(119, "class", "b-order-item__detail-value");
                content.AddAttribute(120, CssScope);
                content.AddContent(121, item.GetValueOrDefault("amount").ToDecimal().Retain2Fix());
                content.CloseElement();
                content.CloseElement();

                // Closes the detail grid; ListItemTemplate wraps the whole card built in this
                // fragment.
                content.CloseElement();
            }));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(122, "\n    ");

        // 底部操作栏
        builder.OpenElement(123, "div");
        builder.AddAttribute(124, "class", "b-ol-page__footer");
        builder.AddAttribute(125, CssScope);
        builder.OpenElement(126, "div");
        builder.AddAttribute(127, "class", "m-action-bar");
        builder.AddAttribute(128, CssScope);
        builder.OpenElement(129, "button");
        builder.AddAttribute(130, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The lambda returns NavigateTo's task, so the Func<Task> overload is chosen and Blazor
        // awaits the navigation.
        builder.AddAttribute(131, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateTo("wholesale/sell/add")));
        builder.AddAttribute(132, CssScope);
        builder.AddMarkupContent(133, "\n                新建批发销售单\n            ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
