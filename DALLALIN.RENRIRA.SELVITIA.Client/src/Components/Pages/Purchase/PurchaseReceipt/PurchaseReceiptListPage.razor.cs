/*
 * Shows a paged, filterable list of purchase receipts as a Blazor page whose render tree is built
 * by hand. RequestData holds the ticket number, audit status and page number. The search box, the
 * status tags and the filter popup all write into it, and their search actions go through
 * OnSearch, which goes back to page 1 before QueryData fetches from PurchaseReceiptService.
 * QueryData then stores the response in Result, which ListPagingComp renders and pages through
 * OnPaging; tapping a row opens that receipt's detail route. Rendering is split into header,
 * content and footer builders that share one fixed numbering of render-tree sequence numbers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Storage;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt
{
    [Microsoft.AspNetCore.Components.Layout(typeof(DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout.NormalLayout))]
    [Route("/purchase/receipt/list")]
    public class PurchaseReceiptListPage : BasePage
    {
        /// <summary>
        /// Every element this page opens gets this value as a valueless attribute, which ties it to
        /// the page's scoped styles. Several raw markup strings below repeat the same text
        /// literally instead of using the constant, so a change here must be made in them as well.
        /// </summary>
        const string CssScope = "b-rwtrh6svye";

        [Inject]
        PurchaseReceiptService PurchaseReceiptService { get; set; }
        /// <summary>
        /// Adds nothing beyond the base class; this page issues no query of its own during
        /// initialization.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// The step comes from ListPagingComp and is added without bounds checks, e.g. pageNumber 3
        /// with step 1 queries page 4, and with step -1 queries page 2.
        /// </summary>
        async Task OnPaging(int step)
        {
            RequestData.pageNumber+=step;
            await QueryData();
        }


        /// <summary>
        /// Shared by the search box, the status tags and the filter popup; resetting to page 1
        /// keeps a changed filter from asking for a page past the end of the new, possibly shorter,
        /// result.
        /// </summary>
        async Task OnSearch()
        {
            RequestData.pageNumber = 1;
            await QueryData();
        }

        /// <summary>
        /// Single mutable filter state read by QueryData and by the bindings in BuildContent; the
        /// popup's callback can replace the whole instance, not just its fields.
        /// </summary>
        PurchaseTicketQueryRequest RequestData { get; set; } = new PurchaseTicketQueryRequest();
        /// <summary>
        /// Starts empty so ListPagingComp has a non-null value to render before the first query.
        /// </summary>
        PageData<Dictionary<string,object>> Result { get; set; } = new PageData<Dictionary<string, object>>();

        async Task QueryData()
        {
            // The fetch runs inside the base class's InvokeInLoading wrapper rather than directly.
            await InvokeInLoading(async () => 
            { 
                // The previous Result and the current RequestData are passed along with the
                // service response, and whatever RefreshPageData returns becomes the new Result;
                // StateHasChanged then re-renders the list with it.
                Result = RefreshPageData(Result, await PurchaseReceiptService.PurchaseReceiptList(RequestData), RequestData);
                StateHasChanged();
            });
        }

        async Task OnChangedItem(Dictionary<string, object> item)
        {
            // The row id is read from the "id" key and converted with ToLong to build the detail
            // route, e.g. id 42 navigates to purchase/receipt/detail/42.
            await NavigateTo($"purchase/receipt/detail/{item.GetValueOrDefault("id").ToLong()}");
        }

        async Task ShowFilterPopup()
        {
            // The popup receives a deep clone, so edits made there leave the page's RequestData
            // untouched until RequestDataChanged hands an object back. The OnSearch delegate
            // ignores the request it is given and searches with the page's own RequestData, so
            // edited values take effect only once RequestDataChanged has assigned them.
            await OverlayCompService.ShowPopupAsync<PurchaseReceiptFilterPopup>(new Dictionary<string, object>()
            {
                { nameof(PurchaseReceiptFilterPopup.RequestData), RequestData.DeepCloneByEmit() },
                {
                    nameof(PurchaseReceiptFilterPopup.RequestDataChanged), EventCallback.Factory.Create<PurchaseTicketQueryRequest>(this, (PurchaseTicketQueryRequest r) =>
                    {
                        // Replaces the whole request object, so the search box and status tags
                        // bind to the new instance on the next render.
                        RequestData = r;
                    })
                },
                {
                    nameof(PurchaseReceiptFilterPopup.OnSearch),
                    (Func<PurchaseTicketQueryRequest, Task>)((PurchaseTicketQueryRequest r) => OnSearch())
                }
            });
        }

        /// <summary>
        /// Sequence numbers are fixed literals split across the helpers: the root uses 0–2, the
        /// header 3–15, the content 17–111 and the footer 113–123. 16 and 112 are the whitespace
        /// markup between them. Renumbering one helper without the others can collide with or
        /// reorder frames the diff relies on.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-ol-page");
            builder.AddAttribute(2, CssScope);
            BuildHeader(builder);
            builder.AddMarkupContent(16, "\n    ");
            BuildContent(builder);
            builder.AddMarkupContent(112, "\n    ");
            BuildFooter(builder);
            builder.CloseElement();
        }

        void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-ol-page__header");
            builder.AddAttribute(5, CssScope);
            builder.OpenComponent<NavBarComp>(6);
            builder.AddComponentParameter(7, "Title", "采购入库");
            builder.AddComponentParameter(8, "BackUrl", "business");
            // The filter button is passed as the NavBarRight fragment and opens the popup when
            // clicked.
            builder.AddAttribute(9, "NavBarRight", (RenderFragment)(navBuilder =>
            {
                navBuilder.OpenElement(10, "button");
                navBuilder.AddAttribute(11, "class", "m-filter-btn");
                navBuilder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowFilterPopup));
                navBuilder.AddAttribute(13, CssScope);
                navBuilder.AddMarkupContent(14, "<span class=\"m-filter-btn__text\" b-rwtrh6svye>筛选</span>\n                    <i class=\"m-filter-btn__icon iconfont icon-triangle-down\" b-rwtrh6svye></i>");
                navBuilder.CloseElement();
            }));
            // Stores the NavBarComp instance created here in RefNavBarComp.
            builder.AddComponentReferenceCapture(15, component => RefNavBarComp = (NavBarComp)component);
            builder.CloseComponent();
            builder.CloseElement();
        }

        void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "b-ol-page__content");
            builder.AddAttribute(19, CssScope);

            builder.OpenComponent<SearchComp>(20);
            builder.AddComponentParameter(21, "Icon", TextInputIcon.Search);
            builder.AddComponentParameter(22, "Placeholder", "单号");
            // The submitted value is ignored because ValueChanged has already written it into
            // RequestData.ticketNo, which OnSearch then queries with.
            builder.AddComponentParameter(23, "OnSubmit", EventCallback.Factory.Create<string>(this, async (string value) => await OnSearch()));
            builder.AddComponentParameter(24, "Value", RequestData.ticketNo);
            builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { RequestData.ticketNo = value; }));
            builder.CloseComponent();
            builder.AddMarkupContent(26, "\n        ");

            builder.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(27);
            builder.AddComponentParameter(28, "Type", TagType.Style1);
            builder.AddComponentParameter(29, "Items", BusinessDefData.AllAuditStatus);
            // Choosing a tag both writes RequestData.status through SelectValueChanged and starts
            // a search through this callback.
            builder.AddComponentParameter(30, "OnSelectedCallback", new Func<TextValueVModel<int>, Task>(async value => await OnSearch()));
            builder.AddComponentParameter(31, "SelectValue", RequestData.status);
            builder.AddComponentParameter(32, "SelectValueChanged", EventCallback.Factory.Create<int>(this, (int value) => { RequestData.status = value; }));
            builder.CloseComponent();
            builder.AddMarkupContent(33, "\n        ");

            builder.OpenComponent<ListPagingComp<Dictionary<string, object>>>(34);
            builder.AddComponentParameter(35, "Class", "flex-1");
            builder.AddComponentParameter(36, "ListClass", "b-order-list");
            builder.AddComponentParameter(37, "ItemClass", "b-order-item");
            builder.AddComponentParameter(38, "PageData", Result);
            builder.AddComponentParameter(39, "OnPaging", new Func<int, Task>(OnPaging));
            builder.AddComponentParameter(40, "OnChangedItem", new Func<Dictionary<string, object>, Task>(OnChangedItem));
            // Each row's template delegates to BuildOrderItem; the sequence numbers inside a
            // template belong to that fragment's own frames, so they don't clash with the page's
            // numbers.
            builder.AddAttribute(41, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder => BuildOrderItem(itemBuilder, item)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Wraps the row content in ListItemTemplate, passing the same row dictionary as both the
        /// item and the source of the content.
        /// </summary>
        void BuildOrderItem(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(42);
            builder.AddComponentParameter(43, "Item", item);
            builder.AddAttribute(44, "ChildContent", (RenderFragment)(contentBuilder => BuildOrderItemContent(contentBuilder, item)));
            builder.CloseComponent();
        }

        void BuildOrderItemContent(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "d-flex justify-space-between align-center");
            builder.AddAttribute(47, CssScope);
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "b-order-item__no");
            builder.AddAttribute(50, CssScope);
            builder.AddContent(51, item.GetValueOrDefault("no"));
            builder.CloseElement();

            // Status 0 gets the danger style and any other value the success style; the label text
            // comes from BusinessDefData for both branches.
            int status = item.GetValueOrDefault("status").ToInt();
            string statusName = BusinessDefData.GetAuditStatusName(status);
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
            builder.AddAttribute(62, "class", "b-order-item__date");
            builder.AddAttribute(63, CssScope);
            // The raw setDate value goes through ToDateTime and ToDateTimeString before display.
            builder.AddContent(64, item.GetValueOrDefault("setDate").ToDateTime().ToDateTimeString());
            builder.CloseElement();
            builder.AddMarkupContent(65, "\n                ");

            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "d-flex justify-space-between align-center");
            builder.AddAttribute(68, "style", "margin-top: 0.375rem;");
            builder.AddAttribute(69, CssScope);
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "b-order-item__staff-field");
            builder.AddAttribute(72, CssScope);
            builder.AddMarkupContent(73, "<div class=\"b-order-item__staff-label\" b-rwtrh6svye>制单人</div>\n                        ");
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "b-order-item__staff-value");
            builder.AddAttribute(76, CssScope);
            builder.AddContent(77, item.GetValueOrDefault("setMan"));
            builder.CloseElement();
            builder.CloseElement();
            // The amount cell is rendered only when CanViewPrice allows purchase prices; otherwise
            // the row shows just the creator field.
            if (CanViewPrice(PriceType.Purchase))
            {
                builder.OpenElement(78, "div");
                builder.AddAttribute(79, "class", "b-order-item__amount");
                builder.AddAttribute(80, CssScope);
                builder.AddContent(81, item.GetValueOrDefault("totalAmount").ToDecimal().ToFixed(2));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(82, "\n                <div class=\"b-order-item__divider\" b-rwtrh6svye></div>\n                ");

            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "b-order-item__detail-fields");
            builder.AddAttribute(85, CssScope);
            // Each BuildDetailField call uses eight consecutive numbers from its base: 86 uses
            // 86–93, then markup at 94, 95 uses 95–102, then markup at 103, and 104 uses 104–111.
            // This is why the footer starts at 112.
            BuildDetailField(builder, 86, "供应商", item.GetValueOrDefault("supplierName"));
            builder.AddMarkupContent(94, "\n                    ");
            BuildDetailField(builder, 95, "收货仓库", item.GetValueOrDefault("warehouseName"));
            builder.AddMarkupContent(103, "\n                    ");
            BuildDetailField(builder, 104, "备注", item.GetValueOrDefault("description"));
            builder.CloseElement();
        }

        /// <summary>
        /// The sequence argument is a base, and offsets 0 through 7 are all used. A caller must
        /// leave that whole range free. The label goes into raw markup, while the value goes
        /// through AddContent and renders as text.
        /// </summary>
        void BuildDetailField(RenderTreeBuilder builder, int sequence, string label, object value)
        {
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

        void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "b-ol-page__footer");
            builder.AddAttribute(115, CssScope);
            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "m-action-bar");
            builder.AddAttribute(118, CssScope);
            builder.OpenElement(119, "button");
            builder.AddAttribute(120, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // The create button only navigates to the add route; no list state is passed along.
            builder.AddAttribute(121, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateTo("purchase/receipt/add")));
            builder.AddAttribute(122, CssScope);
            builder.AddMarkupContent(123, "\n                新建采购入库单\n            ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
