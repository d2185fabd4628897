/*
 * Renders a paged, filterable list of purchase orders and sends the user on to an order's detail
 * page or to the creation page. One RequestData object holds the search text, the selected status
 * tag, the filter-popup values and the page number. Every control writes into it and then calls
 * QueryData, which fetches a page from PurchaseOrderService inside InvokeInLoading and stores it
 * in Result through RefreshPageData. The render tree binds the search box, the status tags and the
 * paging list to these two properties, and BuildOrderItem draws each row. Searching goes back to
 * page 1, while paging moves the page number by a step.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder;

[Route("/purchase/order/list")]
[Layout(typeof(NormalLayout))]
public class PurchaseOrderListPage: BasePage
{
    /// <summary>
    /// Added as a valueless attribute to every element so that scoped stylesheet selectors match
    /// them; the literal markup strings below carry the same attribute text, so both must change
    /// together.
    /// </summary>
    private const string CssScope = "b-moypweo3vs";

    [Inject] PurchaseOrderService PurchaseOrderService { get; set; }
    /// <summary>
    /// Bindings change this object before any query runs, so each query sends the latest ticket
    /// number, status and filter values.
    /// </summary>
    private PurchaseTicketQueryRequest RequestData { get; set; } = new();
    /// <summary>
    /// Starts as an empty page so the list can render before the first query; each query replaces
    /// it.
    /// </summary>
    private PageData<PurchaseOrderExtendVModel> Result { get; set; } = new();

    protected override async Task OnInitializedAsync()
    {
        // This method itself starts no query, so Result stays empty until a search, a tag
        // selection or a paging call.
        await base.OnInitializedAsync();
    }
    private async Task OnPaging(int step)
    {
        // The step is added as given, so page 3 with a step of -1 queries page 2; no lower or
        // upper bound is applied here.
        RequestData.pageNumber += step;
        await QueryData();
    }
    private async Task OnSearch()
    {
        // New criteria start again at the first page, so a search made while on a later page does
        // not ask for a page past the end of the new result set.
        RequestData.pageNumber = 1;
        await QueryData();
    }
    private async Task QueryData()
    {
        await InvokeInLoading(async () =>
        {
            var result = await PurchaseOrderService.PurchaseOrderList(RequestData);
            // The new Result is built from the previous Result, the service response and the
            // request that produced it.
            Result = RefreshPageData(Result, result, RequestData);
            // Called inside the loading callback so the list re-renders with the new page.
            StateHasChanged();
        });
    }
    private async Task OnChangedItem(PurchaseOrderExtendVModel ticket)
    {
        await NavigateTo($"purchase/order/detail/{ticket.id}");
    }
    private async Task ShowFilterPopup()
    {
        // The popup gets a deep clone, so edits made there leave the page's request unchanged
        // until RequestDataChanged assigns the edited copy back. The OnSearch handler ignores its
        // argument and queries with whatever RequestData holds when it runs.
        await OverlayCompService.ShowPopupAsync<PurchaseOrderFilterPopup>(new()
        {
            [nameof(PurchaseOrderFilterPopup.RequestData)] = RequestData.DeepCloneByEmit(),
            [nameof(PurchaseOrderFilterPopup.RequestDataChanged)] = EventCallback.Factory.Create(this, (PurchaseTicketQueryRequest r) => RequestData = r),
            [nameof(PurchaseOrderFilterPopup.OnSearch)] = (PurchaseTicketQueryRequest r) => OnSearch(),
        });
    }

    /// <summary>
    /// Sequence numbers are fixed literals for each source position so that Blazor's diff can match
    /// frames between renders. They jump from 44 to 91 because BuildOrderItem uses 45–90.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-ol-page");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-ol-page__header");
        builder.AddAttribute(5, CssScope);
        builder.OpenComponent<NavBarComp>(6);
        builder.AddComponentParameter(7, "Title", "采购订单");
        builder.AddComponentParameter(8, "BackUrl", "business");
        // The right-hand slot of the nav bar holds the filter button, which opens the filter
        // popup.
        builder.AddAttribute(9, "NavBarRight", (RenderFragment)(navBuilder =>
        {
            navBuilder.OpenElement(10, "button");
            navBuilder.AddAttribute(11, "class", "m-filter-btn");
            navBuilder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowFilterPopup));
            navBuilder.AddAttribute(13, CssScope);
            navBuilder.AddMarkupContent(14, "<span class=\"m-filter-btn__text\" b-moypweo3vs>筛选</span>\n                    <i class=\"m-filter-btn__icon iconfont icon-triangle-down\" b-moypweo3vs></i>");
            navBuilder.CloseElement();
        }));
        // Stores the rendered nav bar instance in RefNavBarComp once the component exists.
        builder.AddComponentReferenceCapture(15, value => RefNavBarComp = (NavBarComp)value);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(16, "\n    ");
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "b-ol-page__content");
        builder.AddAttribute(19, CssScope);

        builder.OpenComponent<SearchComp>(20);
        builder.AddComponentParameter(21, "Icon", TextInputIcon.Search);
        builder.AddComponentParameter(22, "Placeholder", "单号");
        // Submitting the search box runs OnSearch, so a typed ticket number always queries from
        // page 1.
        builder.AddComponentParameter(23, "OnSubmit", EventCallback.Factory.Create<string>(this, async (string value) => await OnSearch()));
        builder.AddComponentParameter(24, "Value", RequestData.ticketNo);
        // Two-way binding: typing only updates ticketNo, and no query runs until submit.
        builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => RequestData.ticketNo = value));
        builder.CloseComponent();

        builder.AddMarkupContent(26, "\n        ");
        builder.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(27);
        builder.AddComponentParameter(28, "Type", TagType.Style1);
        // The tags come from BusinessDefData.AllAuditStatus; each selection updates status and
        // runs OnSearch.
        builder.AddComponentParameter(29, "Items", BusinessDefData.AllAuditStatus);
        builder.AddComponentParameter(30, "OnSelectedCallback", new Func<TextValueVModel<int>, Task>(async value => await OnSearch()));
        builder.AddComponentParameter(31, "SelectValue", RequestData.status);
        builder.AddComponentParameter(32, "SelectValueChanged", EventCallback.Factory.Create<int>(this, (int value) => RequestData.status = value));
        builder.CloseComponent();

        builder.AddMarkupContent(33, "\n        ");
        builder.OpenComponent<ListPagingComp<PurchaseOrderExtendVModel>>(34);
        builder.AddComponentParameter(35, "Class", "flex-1");
        builder.AddComponentParameter(36, "ListClass", "b-order-list");
        builder.AddComponentParameter(37, "ItemClass", "b-order-item");
        builder.AddComponentParameter(38, "PageData", Result);
        // The list reports a page step, which OnPaging adds to the current page number.
        builder.AddComponentParameter(39, "OnPaging", new Func<int, Task>(OnPaging));
        builder.AddComponentParameter(40, "OnChangedItem", new Func<PurchaseOrderExtendVModel, Task>(OnChangedItem));
        // Each item is wrapped in ListItemTemplate, and its content is drawn by BuildOrderItem
        // into that template's ChildContent.
        builder.AddAttribute(41, "ItemTemplate", (RenderFragment<PurchaseOrderExtendVModel>)(item => itemBuilder =>
        {
            itemBuilder.OpenComponent<ListItemTemplate<PurchaseOrderExtendVModel>>(42);
            itemBuilder.AddComponentParameter(43, "Item", item);
            itemBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(contentBuilder => BuildOrderItem(contentBuilder, item)));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(91, "\n    ");
        builder.OpenElement(92, "div");
        builder.AddAttribute(93, "class", "b-ol-page__footer");
        builder.AddAttribute(94, CssScope);
        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "m-action-bar");
        builder.AddAttribute(97, CssScope);
        builder.OpenElement(98, "button");
        builder.AddAttribute(99, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The footer button navigates to the order creation page.
        builder.AddAttribute(100, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateTo("purchase/order/add")));
        builder.AddAttribute(101, CssScope);
        builder.AddMarkupContent(102, "\n                新建采购订单\n            ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Static and given the caller's builder, so its frames become part of each row's ChildContent;
    /// it uses sequence numbers 45–90 only.
    /// </summary>
    private static void BuildOrderItem(RenderTreeBuilder builder, PurchaseOrderExtendVModel item)
    {
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "d-flex justify-space-between align-center");
        builder.AddAttribute(47, CssScope);
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "b-order-item__no");
        builder.AddAttribute(50, CssScope);
        builder.AddContent(51, item.no);
        builder.CloseElement();
        // The display name is looked up once and used by both branches, so only the CSS modifier
        // differs between them.
        var statusName = BusinessDefData.GetAuditStatusName(item.status);
        // Status 0 gets the danger style, and any other value gets the success style; for example,
        // status 2 is shown as success.
        if (item.status == 0)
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
        builder.AddAttribute(62, "class", "b-order-item__date");
        builder.AddAttribute(63, CssScope);
        // The order date is formatted as text by the ToDateTimeString extension.
        builder.AddContent(64, item.setDate.ToDateTimeString());
        builder.CloseElement();

        // The divider is static markup and carries the scope attribute written out literally.
        builder.AddMarkupContent(65, "\n                <div class=\"b-order-item__divider\" b-moypweo3vs></div>\n                ");
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "b-order-item__supplier");
        builder.AddAttribute(68, CssScope);
        builder.AddContent(69, item.supplierName);
        builder.CloseElement();

        builder.AddMarkupContent(70, "\n                ");
        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "b-order-item__detail-fields");
        builder.AddAttribute(73, CssScope);

        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "b-order-item__detail-field");
        builder.AddAttribute(76, CssScope);
        // The warehouse label is static markup; only the value span after it changes with the
        // item.
        builder.AddMarkupContent(77, "<label class=\"b-order-item__detail-label\" b-moypweo3vs>订货仓库</label>\n                        ");
        builder.OpenElement(78, "span");
        builder.AddAttribute(79, "class", "b-order-item__detail-value");
        builder.AddAttribute(80, CssScope);
        builder.AddContent(81, item.warehouseName);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(82, "\n                    ");
        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "b-order-item__detail-field");
        builder.AddAttribute(85, CssScope);
        // The remarks label follows the same pattern; the span shows item.description as given.
        builder.AddMarkupContent(86, "<label class=\"b-order-item__detail-label\" b-moypweo3vs>备注</label>\n                        ");
        builder.OpenElement(87, "span");
        builder.AddAttribute(88, "class", "b-order-item__detail-value");
        builder.AddAttribute(89, CssScope);
        builder.AddContent(90, item.description);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
