/*
 * Lists purchase return tickets one page at a time, with the whole markup built by hand in
 * BuildRenderTree instead of Razor markup. The search box, the status tags and the filter popup
 * all write into the shared RequestData, and each search sets pageNumber back to 1 and calls
 * QueryData. QueryData fetches through PurchaseReturnService and keeps whatever RefreshPageData
 * returns as Result, which ListPagingComp renders through BuildOrderItem. Tapping a row opens that
 * ticket's detail page by its id, and the footer button opens the page for a new ticket.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn
{
    /// <summary>
    /// 采购退货列表
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/purchase/return/list")]
    public class PurchaseReturnListPage : BasePage
    {
        /// <summary>
        /// Every element gets this as an attribute with no value so that scoped CSS selectors match
        /// it. The same literal is also typed by hand inside the markup strings passed to
        /// AddMarkupContent, so a change here has to be repeated in those strings too.
        /// </summary>
        private const string CssScope = "b-tgas6ayovh";

        /// <summary>
        /// Set by dependency injection, so the null! placeholder is replaced before any handler
        /// runs.
        /// </summary>
        [Inject]
        private PurchaseReturnService PurchaseReturnService { get; set; } = null!;

        /// <summary>
        /// 查询数据请求模型
        /// </summary>
        private PurchaseTicketQueryRequest RequestData { get; set; } = new();
        /// <summary>
        /// Replaced after each query and passed to ListPagingComp as its PageData, so the list
        /// shows whatever the last query produced.
        /// </summary>
        private PageData<Dictionary<string, object>> Result { get; set; } = new();

        /// <summary>
        /// Adds nothing to the base class and sends no query of its own, so the list only fills
        /// when a search or paging event calls QueryData.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// 分页事件
        /// </summary>
        private async Task OnPaging(int step)
        {
            // The step comes from ListPagingComp and is added without any bounds check here; with
            // pageNumber 2 and step 1, the next query asks for page 3.
            RequestData.pageNumber += step;
            await QueryData();
        }

        /// <summary>
        /// 查询操作事件
        /// </summary>
        private async Task OnSearch()
        {
            // Changed filters make the old page number meaningless, so every new search starts
            // again from the first page.
            RequestData.pageNumber = 1;
            await QueryData();
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <returns></returns>
        private async Task QueryData()
        {
            // InvokeInLoading comes from BasePage and wraps the request together with the result
            // handling.
            await InvokeInLoading(async () =>
            {
                var result = await PurchaseReturnService.PurchaseReturnList(RequestData);
                // The previous Result, the new response and the request that produced it all go to
                // RefreshPageData, and its return value becomes the list's data.
                Result = RefreshPageData(Result, result, RequestData);
                // Called explicitly because the assignment happens inside a callback, and the page
                // has to render again to show the new Result.
                StateHasChanged();
            });
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private async Task OnChangedItem(Dictionary<string, object> item)
        {
            // The row's id comes out of the dictionary as an object and is converted with ToLong
            // to build the detail route.
            await NavigateTo($"purchase/return/detail/{item.GetValueOrDefault("id").ToLong()}");
        }

        /// <summary>
        /// 显示筛选弹窗
        /// </summary>
        private async Task ShowFilterPopup()
        {
            // The popup receives a deep clone, so its edits leave the page's RequestData untouched
            // until RequestDataChanged assigns the clone back. Its OnSearch delegate ignores the
            // request it gets and calls the page's OnSearch, which reads this.RequestData. The
            // popup's choices are therefore only searched if RequestDataChanged has already fired.
            await OverlayCompService.ShowPopupAsync<PurchaseReturnFilterPopup>(
                new Dictionary<string, object>
                {
                    [nameof(PurchaseReturnFilterPopup.RequestData)] = RequestData.DeepCloneByEmit(),
                    [nameof(PurchaseReturnFilterPopup.RequestDataChanged)] = EventCallback.Factory.Create<PurchaseTicketQueryRequest>(this, r => RequestData = r),
                    [nameof(PurchaseReturnFilterPopup.OnSearch)] = new Func<PurchaseTicketQueryRequest, Task>(_ => OnSearch())
                });
        }

        /// <summary>
        /// 页面布局
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals for each source position so the diff algorithm
            // can match frames between renders. They must not be computed, and no number may be
            // reused for a different position.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-ol-page");
            builder.AddAttribute(2, CssScope);

            // 页头
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-ol-page__header");
            builder.AddAttribute(5, CssScope);
            builder.OpenComponent<NavBarComp>(6);
            builder.AddComponentParameter(7, "Title", "采购退货");
            builder.AddComponentParameter(8, "BackUrl", "business");
            // Passed as the NavBarRight fragment, so the filter button sits on the right of the
            // nav bar and opens ShowFilterPopup.
            builder.AddAttribute(9, "NavBarRight", (RenderFragment)(navBuilder =>
            {
                navBuilder.OpenElement(10, "button");
                navBuilder.AddAttribute(11, "class", "m-filter-btn");
                navBuilder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowFilterPopup));
                navBuilder.AddAttribute(13, CssScope);
                // Raw markup does not get the scope attribute added automatically, so the scope
                // literal is written into each tag here.
                navBuilder.AddMarkupContent(14, "<span class=\"m-filter-btn__text\" b-tgas6ayovh>筛选</span>\n                    <i class=\"m-filter-btn__icon iconfont icon-triangle-down\" b-tgas6ayovh></i>");
                navBuilder.CloseElement();
            }));
            // Keeps a reference to the rendered NavBarComp in RefNavBarComp, which the base page
            // declares.
            builder.AddComponentReferenceCapture(15, component => RefNavBarComp = (NavBarComp)component);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(16, "\n    ");

            // 内容
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "b-ol-page__content");
            builder.AddAttribute(19, CssScope);

            builder.OpenComponent<SearchComp>(20);
            builder.AddComponentParameter(21, "Icon", TextInputIcon.Search);
            builder.AddComponentParameter(22, "Placeholder", "单号");
            // The submitted text is ignored because the two-way binding at 141 has already stored
            // it in RequestData.ticketNo, which OnSearch sends.
            builder.AddComponentParameter(23, "OnSubmit", EventCallback.Factory.Create<string>(this, new Func<string, Task>(_ => OnSearch())));
            builder.AddComponentParameter(24, "Value", RequestData.ticketNo);
            builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(value => RequestData.ticketNo = value)));
            builder.CloseComponent();
            builder.AddMarkupContent(26, "\n        ");

            // The tags come from BusinessDefData.AllAuditStatus. The search started by
            // OnSelectedCallback reads RequestData.status, and that field is set through
            // SelectValueChanged.
            builder.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(27);
            builder.AddComponentParameter(28, "Type", TagType.Style1);
            builder.AddComponentParameter(29, "Items", BusinessDefData.AllAuditStatus);
            builder.AddComponentParameter(30, "OnSelectedCallback", new Func<TextValueVModel<int>, Task>(_ => OnSearch()));
            builder.AddComponentParameter(31, "SelectValue", RequestData.status);
            builder.AddComponentParameter(32, "SelectValueChanged", EventCallback.Factory.Create<int>(this, new Action<int>(value => RequestData.status = value)));
            builder.CloseComponent();
            builder.AddMarkupContent(33, "\n        ");

            builder.OpenComponent<ListPagingComp<Dictionary<string, object>>>(34);
            builder.AddComponentParameter(35, "Class", "flex-1");
            builder.AddComponentParameter(36, "ListClass", "b-order-list");
            builder.AddComponentParameter(37, "ItemClass", "b-order-item");
            builder.AddComponentParameter(38, "PageData", Result);
            builder.AddComponentParameter(39, "OnPaging", new Func<int, Task>(OnPaging));
            builder.AddComponentParameter(40, "OnChangedItem", new Func<Dictionary<string, object>, Task>(OnChangedItem));
            // Each row is wrapped in ListItemTemplate with its dictionary as Item, and the row
            // body is produced by BuildOrderItem.
            builder.AddAttribute(41, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder =>
            {
                itemBuilder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(42);
                itemBuilder.AddComponentParameter(43, "Item", item);
                itemBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(contentBuilder => BuildOrderItem(contentBuilder, item)));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            // The sequence jumps to 112 because 45 through 111 are used by BuildOrderItem, which
            // renders inside the ItemTemplate above.
            builder.AddMarkupContent(112, "\n    ");

            // 页脚
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "b-ol-page__footer");
            builder.AddAttribute(115, CssScope);
            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "m-action-bar");
            builder.AddAttribute(118, CssScope);
            builder.OpenElement(119, "button");
            builder.AddAttribute(120, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Opens the page for creating a new purchase return ticket.
            builder.AddAttribute(121, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateTo("purchase/return/add")));
            builder.AddAttribute(122, CssScope);
            builder.AddMarkupContent(123, "\n                新建采购退货单\n            ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// 单据列表项
        /// </summary>
        private void BuildOrderItem(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            // Reads every field from the dictionary by key name, so any key the response leaves
            // out renders as empty content.
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "d-flex justify-space-between align-center");
            builder.AddAttribute(47, CssScope);
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "b-order-item__no");
            builder.AddAttribute(50, CssScope);
            builder.AddContent(51, item.GetValueOrDefault("no"));
            builder.CloseElement();

            // Status 0 is shown with the danger style and any other value with the success style.
            // The label text comes from GetAuditStatusName in both cases.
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
            builder.AddAttribute(62, "class", "b-order-item__date");
            builder.AddAttribute(63, CssScope);
            // setDate is converted to a DateTime and then formatted with ToDateTimeString for
            // display.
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
            builder.AddMarkupContent(73, "<div class=\"b-order-item__staff-label\" b-tgas6ayovh>制单人</div>\n                        ");
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "b-order-item__staff-value");
            builder.AddAttribute(76, CssScope);
            builder.AddContent(77, item.GetValueOrDefault("setMan"));
            builder.CloseElement();
            builder.CloseElement();
            // The total amount is shown only when CanViewPrice allows purchase prices. The value
            // goes through ToDecimal and then ToFixed(2).
            if (CanViewPrice(PriceType.Purchase))
            {
                builder.OpenElement(78, "div");
                builder.AddAttribute(79, "class", "b-order-item__amount");
                builder.AddAttribute(80, CssScope);
                builder.AddContent(81, item.GetValueOrDefault("totalAmount").ToDecimal().ToFixed(2));
                builder.CloseElement();
            }
            builder.CloseElement();
            // A static divider separates the summary part from the detail fields below it.
            builder.AddMarkupContent(82, "\n                <div class=\"b-order-item__divider\" b-tgas6ayovh></div>\n                ");

            // Three labelled rows follow: supplier, return warehouse and remarks, taken from the
            // keys supplierName, warehouseName and description.
            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "b-order-item__detail-fields");
            builder.AddAttribute(85, CssScope);

            builder.OpenElement(86, "div");
            builder.AddAttribute(87, "class", "b-order-item__detail-field");
            builder.AddAttribute(88, CssScope);
            builder.AddMarkupContent(89, "<label class=\"b-order-item__detail-label\" b-tgas6ayovh>供应商</label>\n                        ");
            builder.OpenElement(90, "span");
            builder.AddAttribute(91, "class", "b-order-item__detail-value");
            builder.AddAttribute(92, CssScope);
            builder.AddContent(93, item.GetValueOrDefault("supplierName"));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(94, "\n                    ");

            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "class", "b-order-item__detail-field");
            builder.AddAttribute(97, CssScope);
            builder.AddMarkupContent(98, "<label class=\"b-order-item__detail-label\" b-tgas6ayovh>退货仓库</label>\n                        ");
            builder.OpenElement(99, "span");
            builder.AddAttribute(100, "class", "b-order-item__detail-value");
            builder.AddAttribute(101, CssScope);
            builder.AddContent(102, item.GetValueOrDefault("warehouseName"));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(103, "\n                    ");

            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "b-order-item__detail-field");
            builder.AddAttribute(106, CssScope);
            builder.AddMarkupContent(107, "<label class=\"b-order-item__detail-label\" b-tgas6ayovh>备注</label>\n                        ");
            builder.OpenElement(108, "span");
            builder.AddAttribute(109, "class", "b-order-item__detail-value");
            builder.AddAttribute(110, CssScope);
            builder.AddContent(111, item.GetValueOrDefault("description"));
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
