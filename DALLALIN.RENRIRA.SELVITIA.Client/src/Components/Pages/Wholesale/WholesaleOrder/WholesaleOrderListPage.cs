/*
 * Shows a paged, searchable list of wholesale orders and lets the user filter, page through, open
 * or create them. One WholesaleOrderQueryRequest holds the query state. The search box writes its
 * keyword, the status tags write its status, and the filter popup replaces it whole. A search
 * resets to page 1 and paging shifts the page number; both then go through QueryData, which calls
 * the service and folds the response into Result. The render tree is built by hand: a nav bar with
 * a filter button, the search and status controls, a paging list whose items are drawn from each
 * order's dictionary keys, and a footer button that opens the new-order page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleOrder
{
    [Microsoft.AspNetCore.Components.Layout(typeof(NormalLayout))]
    [Route("/wholesale/order/list")]
    public class WholesaleOrderListPage : BasePage
    {
        /// <summary>
        /// Scope attribute added with no value to every element this class emits itself, including
        /// the raw markup strings, so that the page's scoped styles match those elements.
        /// </summary>
        private const string CssScope = "b-ip86jk4w4l";

        [Inject]
        private WholesaleOrderService WholesaleOrderService { get; set; }

        /// <summary>
        /// Shared query state; the search box and status tags mutate it in place, while the filter
        /// popup's RequestDataChanged swaps in a new instance.
        /// </summary>
        private WholesaleOrderQueryRequest RequestData { get; set; } = new WholesaleOrderQueryRequest();

        /// <summary>
        /// Starts empty, and QueryData only ever replaces it with what RefreshPageData builds from
        /// the previous value, the response and the request.
        /// </summary>
        private PageData<Dictionary<string, object>> Result { get; set; } = new PageData<Dictionary<string, object>>();

        /// <summary>
        /// Only runs the base initialization; no query is issued here, so the list shows the empty
        /// initial Result until a search or paging call runs.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// step is a relative offset from the paging list; for example, pageNumber 2 with step 1
        /// requests page 3. The value is added without clamping, so the paging component decides
        /// when a step is allowed.
        /// </summary>
        private async Task OnPaging(int step)
        {
            RequestData.pageNumber += step;
            await QueryData();
        }

        private async Task OnSearch()
        {
            // Going back to page 1 makes a changed keyword, status or filter start from the first
            // page rather than the page last reached.
            RequestData.pageNumber = 1;
            await QueryData();
        }

        private async Task QueryData()
        {
            // The request runs inside the base page's InvokeInLoading wrapper.
            await InvokeInLoading(async () =>
            {
                var r = await WholesaleOrderService.WholesaleOrderList(RequestData);
                // The old Result and the request are passed in so the helper can combine pages
                // according to the requested page number.
                Result = RefreshPageData(Result, r, RequestData);
                StateHasChanged();
            });
        }

        /// <summary>
        /// The order id is read under the key "id"; if that key is missing, the null value
        /// interpolates as empty and the path ends in an empty segment.
        /// </summary>
        private async Task OnChangedItem(Dictionary<string, object> ticket)
        {
            await NavigateTo($"wholesale/order/detail/{ticket.GetValueOrDefault("id")}");
        }

        private async Task ShowFilterPopup()
        {
            // The popup edits a deep clone, so its changes reach RequestData only through
            // RequestDataChanged. The OnSearch callback ignores its argument and searches with the
            // current RequestData, so the popup must raise RequestDataChanged before OnSearch for
            // new filters to apply.
            await OverlayCompService.ShowPopupAsync<WholesaleOrderFilterPopup>(new Dictionary<string, object>()
            {
                { "RequestData", RequestData.DeepCloneByEmit() },
                {
                    "RequestDataChanged", EventCallback.Factory.Create<WholesaleOrderQueryRequest>(this, r =>
                    {
                        RequestData = r;
                    })
                },
                { "OnSearch", new Func<WholesaleOrderQueryRequest, Task>((WholesaleOrderQueryRequest r) =>
                    {
                        return OnSearch();
                    })
                }
            });
        }

        /// <summary>
        /// Sequence numbers are fixed literals per call site so Blazor's diff can match frames
        /// between renders; keep them constant and unique within this method when editing.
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
            builder.AddComponentParameter(7, "Title", "批发订单");
            builder.AddComponentParameter(8, "BackUrl", "business");
            // The filter button is passed as a RenderFragment and drawn inside the nav bar's right
            // slot.
            builder.AddComponentParameter(9, "NavBarRight", (RenderFragment)BuildFilterButton);
            // Stores the rendered nav bar instance in the base page's RefNavBarComp.
            builder.AddComponentReferenceCapture(10, comp => RefNavBarComp = (NavBarComp)comp);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "b-ol-page__content");
            builder.AddAttribute(13, CssScope);

            builder.OpenComponent<SearchComp>(14);
            builder.AddComponentParameter(15, "Icon", TextInputIcon.Search);
            builder.AddComponentParameter(16, "Placeholder", "单号");
            // The submitted value is not used; the search relies on ValueChanged having already
            // copied the text into RequestData.keyword.
            builder.AddComponentParameter(17, "OnSubmit", EventCallback.Factory.Create<string>(this, async (string value) => { await OnSearch(); }));
            builder.AddComponentParameter(18, "Value", RequestData.keyword);
            builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { RequestData.keyword = value; }));
            builder.CloseComponent();

            builder.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(20);
            builder.AddComponentParameter(21, "Type", TagType.Style1);
            builder.AddComponentParameter(22, "Items", BusinessDefData.AllWholesaleAuditStatus);
            // As with the search box, the selection handler only triggers a search; the chosen
            // status reaches RequestData through SelectValueChanged.
            builder.AddComponentParameter(23, "OnSelectedCallback", new Func<TextValueVModel<int>, Task>(async (TextValueVModel<int> value) => { await OnSearch(); }));
            builder.AddComponentParameter(24, "SelectValue", RequestData.status);
            builder.AddComponentParameter(25, "SelectValueChanged", EventCallback.Factory.Create<int>(this, (int value) => { RequestData.status = value; }));
            builder.CloseComponent();

            builder.OpenComponent<ListPagingComp<Dictionary<string, object>>>(26);
            builder.AddComponentParameter(27, "Class", "flex-1");
            builder.AddComponentParameter(28, "ListClass", "b-order-list");
            builder.AddComponentParameter(29, "ItemClass", "b-order-item");
            builder.AddComponentParameter(30, "PageData", Result);
            builder.AddComponentParameter(31, "OnPaging", new Func<int, Task>(OnPaging));
            builder.AddComponentParameter(32, "OnChangedItem", new Func<Dictionary<string, object>, Task>(OnChangedItem));
            // Adapts BuildOrderItem into the typed template the paging list calls once per order
            // dictionary.
            builder.AddComponentParameter(33, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder => BuildOrderItem(itemBuilder, item)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "b-ol-page__footer");
            builder.AddAttribute(36, CssScope);
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "m-action-bar");
            builder.AddAttribute(39, CssScope);
            builder.OpenElement(40, "button");
            builder.AddAttribute(41, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Opens the add page for a new wholesale order.
            builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateTo("wholesale/order/add")));
            builder.AddAttribute(43, CssScope);
            builder.AddContent(44, "新建批发订单");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildFilterButton(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "class", "m-filter-btn");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowFilterPopup));
            builder.AddAttribute(3, CssScope);
            // Raw markup bypasses attribute frames, so the scope attribute is interpolated into
            // the string by hand.
            builder.AddMarkupContent(4, $"<span class=\"m-filter-btn__text\" {CssScope}>筛选</span> <i class=\"m-filter-btn__icon iconfont icon-triangle-down\" {CssScope}></i>");
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps each order's content in ListItemTemplate with the same dictionary passed as Item.
        /// </summary>
        private void BuildOrderItem(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(0);
            builder.AddComponentParameter(1, "Item", item);
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => BuildOrderItemContent(content, item)));
            builder.CloseComponent();
        }

        private void BuildOrderItemContent(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-space-between align-center");
            builder.AddAttribute(2, CssScope);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-order-item__no");
            builder.AddAttribute(5, CssScope);
            builder.AddContent(6, item.GetValueOrDefault("no"));
            builder.CloseElement();

            // newStatus picks the badge modifier: 0 gives "danger", 1 gives "success", and any
            // other value falls to "end"; for example, 2 renders
            // "b-order-item__audit-status--end".
            int auditStatus = item.GetValueOrDefault("newStatus").ToInt();
            string auditStatusName = BusinessDefData.GetWholesaleAuditStatusName(auditStatus);
            string auditStatusModifier = auditStatus == 0 ? "danger" : auditStatus == 1 ? "success" : "end";
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "b-order-item__audit-status b-order-item__audit-status--" + auditStatusModifier);
            builder.AddAttribute(9, CssScope);
            builder.AddContent(10, auditStatusName);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "d-flex justify-space-between align-center");
            builder.AddAttribute(13, CssScope);
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "b-order-item__date");
            builder.AddAttribute(16, CssScope);
            builder.AddContent(17, item.GetValueOrDefault("setDate").ToDateTime().ToDateTimeString());
            builder.CloseElement();

            int refStatus = item.GetValueOrDefault("refStatus").ToInt();
            string refStatusName = BusinessDefData.GetRefStatusNameForDeliver(refStatus);
            // Only refStatus values 1 to 4 have a modifier; for example, 3 gives "wt-all". Any
            // other value yields null.
            string refStatusModifier = refStatus switch
            {
                1 => "wt-pending",
                2 => "wt-partial",
                3 => "wt-all",
                4 => "wt-end",
                _ => null
            };
            // When the modifier is null, the delivery-status badge is left out entirely rather
            // than drawn unstyled.
            if (refStatusModifier != null)
            {
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "b-order-item__status b-order-item__status--" + refStatusModifier);
                builder.AddAttribute(20, CssScope);
                builder.AddContent(21, refStatusName);
                builder.CloseElement();
            }
            builder.CloseElement();

            // A divider separates the header rows from the detail grid.
            builder.AddMarkupContent(22, $"<div class=\"b-order-item__divider\" {CssScope}></div>");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "b-order-item__detail-fields b-order-item__detail-fields--grid");
            builder.AddAttribute(25, CssScope);
            // The customer and warehouse fields get an extra colspan-2 modifier class; the other
            // four use the default empty class.
            builder.AddContent(26, DetailField("客户名称", item.GetValueOrDefault("name"), "b-order-item__detail-field--colspan-2"));
            builder.AddContent(27, DetailField("订货仓库", item.GetValueOrDefault("warehouseName"), "b-order-item__detail-field--colspan-2"));
            builder.AddContent(28, DetailField("制单人", item.GetValueOrDefault("setMan")));
            builder.AddContent(29, DetailField("业务员", item.GetValueOrDefault("salesmanName")));
            // The amount and deposit fields are converted to decimal and formatted with Retain2Fix
            // before display.
            builder.AddContent(30, DetailField("订单金额", item.GetValueOrDefault("amount").ToDecimal().Retain2Fix()));
            builder.AddContent(31, DetailField("实际发货金额", item.GetValueOrDefault("deposit").ToDecimal().Retain2Fix()));
            builder.CloseElement();
        }

        /// <summary>
        /// The returned fragment captures title, value and className; its sequence numbers restart
        /// at 0 because each fragment is its own frame region. An empty className leaves a trailing
        /// space in the class attribute.
        /// </summary>
        private RenderFragment DetailField(string title, object value, string className = "")
        {
            return builder =>
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "b-order-item__detail-field " + className);
                builder.AddAttribute(2, CssScope);
                builder.OpenElement(3, "label");
                builder.AddAttribute(4, "class", "b-order-item__detail-label");
                builder.AddAttribute(5, CssScope);
                builder.AddContent(6, title);
                builder.CloseElement();
                builder.OpenElement(7, "span");
                builder.AddAttribute(8, "class", "b-order-item__detail-value");
                builder.AddAttribute(9, CssScope);
                builder.AddContent(10, value);
                builder.CloseElement();
                builder.CloseElement();
            };
        }
    }
}
