/*
 * Shows one inventory check ticket: its header fields, the products counted under it and, while
 * the ticket is still editable, actions to delete it or continue counting. On initialization the
 * page loads the apply ticket, the check ticket and the per-row detail dictionaries from
 * InventoryCheckService and keys the rows by specId in CheckDetails. CheckDetailsForShow is the
 * filtered view of those same row dictionaries, and Query rebuilds it from CheckDetails and
 * Keyword. Tapping a row opens a quantity dialog whose callback runs InputCheckQuantity, which
 * edits, adds or removes the row in CheckDetails before re-querying. The render tree is built by
 * hand with fixed sequence numbers, and every element carries the ScopeId attribute.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Product;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Product;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.SELVITIA.Business;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryCheck
{
    /// <summary>
    /// Uses NormalLayout, and the route's long ticketId segment binds to TicketId.
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/inventory/check/detail/{ticketId:long}")]
    public class InventoryCheckDetailPage : BasePage
    {
        /// <summary>
        /// Added as a value-less attribute on every rendered element so scoped CSS selectors match;
        /// the same token is also written literally inside the markup strings below, so both must
        /// change together.
        /// </summary>
        private const string ScopeId = "b-ic7tjyeeng";

        #region ŠťŹňŐí
        /// <summary>
        /// Supplies the detail load and the delete call for the ticket.
        /// </summary>
        [Inject]
        private InventoryCheckService InventoryCheckService { get; set; }

        /// <summary>
        /// Used only to load ProductSetting during initialization.
        /// </summary>
        [Inject]
        private ProductService ProductService { get; set; }
        #endregion

        #region ňĆéŠĽ░
        /// <summary>
        /// Filled from the route; OnInitializedAsync passes it to InventoryCheckDetail.
        /// </summary>
        [Parameter, EditorRequired]
        public long TicketId { get; set; }
        #endregion

        #region ŠčąŔ»óňĆśÚçĆ
        /// <summary>
        /// Starts as an empty instance so rendering before the load completes does not dereference
        /// null; it is cast to InventoryCheckApplyVModel wherever warehouse fields are read.
        /// </summary>
        private InventoryCheckApplyExtendVModel ApplyTicket { get; set; } = new();

        /// <summary>
        /// Its status decides the status label colour and which footer is rendered.
        /// </summary>
        private InventoryCheckVModel CheckTicket { get; set; } = new();

        /// <summary>
        /// Maps each specId to one row dictionary; this map is the authoritative set of counted
        /// rows, is summed in the footer and is handed to the product picker.
        /// </summary>
        private Dictionary<long, Dictionary<string, object>> CheckDetails { get; set; } = new();

        /// <summary>
        /// Holds the same dictionary instances as CheckDetails, so an edit to a row through either
        /// collection shows in both.
        /// </summary>
        private List<Dictionary<string, object>> CheckDetailsForShow { get; set; } = new();

        /// <summary>
        /// Starts empty, which makes Query show every row.
        /// </summary>
        private string Keyword { get; set; } = string.Empty;

        private ProductSettingVModel ProductSetting { get; set; } = new();
        #endregion

        #region š╗äń╗Âń║őń╗ÂŠľ╣Š│Ľ
        /// <summary>
        /// ňłŁňžőňîľš╗äń╗ÂŠľ╣Š│Ľ
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
            // InvokeInLoading's result becomes IsLoadSuccess, and all loading runs inside the one
            // delegate.
            IsLoadSuccess = await InvokeInLoading(async () =>
            {
                var checkDetail = await this.InventoryCheckService.InventoryCheckDetail(TicketId);
                this.ApplyTicket = checkDetail.applyTicket;
                this.CheckTicket = checkDetail.checkTicket;
                // Rows sharing a specId collapse to the first one; for example rows with specId 5,
                // 5 and 7 yield two entries, and the second row with specId 5 is dropped.
                this.CheckDetails = checkDetail.checkDetails.GroupBy(o => o.GetValueOrDefault("specId").ToLong()).ToDictionary(g => g.Key, g => g.FirstOrDefault())!;
                // Fills the display list in place with every row, since no keyword is set yet.
                this.CheckDetailsForShow.AddRange(this.CheckDetails.Values);

                this.ProductSetting = await this.ProductService.ProductSetting();
            });
            await base.OnInitializedAsync();
        }
        #endregion

        #region ÚíÁÚŁóń║őń╗ÂŠľ╣Š│Ľ
        /// <summary>
        /// Stores the submitted text and reapplies the filter; an empty string restores the full
        /// list.
        /// </summary>
        private async Task Search(string value)
        {
            Keyword = value;
            await Query();
        }

        /// <summary>
        /// Rebuilds the display list from CheckDetails and Keyword, then asks the page to
        /// re-render.
        /// </summary>
        private Task Query()
        {
            if (Keyword.IsNullOrEmpty())
            {
                // With no keyword the existing list instance is cleared and refilled rather than
                // replaced.
                CheckDetailsForShow.Clear();
                CheckDetailsForShow.AddRange(CheckDetails.Values);
            }
            else
            {
                // Keeps rows whose productNo, subNo or productName contains the keyword;
                // string.Contains is case-sensitive and ordinal, and a new list replaces the old
                // one.
                CheckDetailsForShow = CheckDetails.Values.Where(o => o.GetValueOrDefault("productNo").ToStr().Contains(Keyword) || o.GetValueOrDefault("subNo").ToStr().Contains(Keyword) || o.GetValueOrDefault("productName").ToStr().Contains(Keyword)).ToList();
            }

            StateHasChanged();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the quantity dialog for one row, passing its current values and a callback that
        /// writes the dialog's result back through InputCheckQuantity.
        /// </summary>
        private async Task ShowCheckQuantityDailog(Dictionary<string, object> item)
        {
            var parameters2 = new Dictionary<string, object>()
            {
                ["WarehouseId"] = ((InventoryCheckApplyVModel)ApplyTicket).warehouseId,
                ["SpecId"] = item.GetValueOrDefault("specId").ToLong(),
                ["ProductName"] = item.GetValueOrDefault("productName").ToStr(),
                ["ProductNo"] = item.GetValueOrDefault("productNo").ToStr(),
                ["BatchStockFlag"] = item.GetValueOrDefault("batchStockFlag").ToInt(),
                ["BatchNo"] = item.GetValueOrDefault("batchNo").ToStr(),
                ["CheckQuantity"] = item.GetValueOrDefault("checkQuantity").ToDecimal(),
                ["CheckQuantityChanged"] = EventCallback.Factory.Create<InventoryQuantityVModel>(this, async (data) =>
                {
                    // The row dictionary captured here is the one InputCheckQuantity updates or
                    // inserts.
                    await InputCheckQuantity(item, data);
                }),
            };

            // The dictionary keys must match the dialog's parameter names.
            await OverlayCompService.ShowDialogAsync<CheckProductQuantityDialog>(parameters2, true);
        }

        /// <summary>
        /// Applies a quantity from the dialog to the row with the item's specId. A known row takes
        /// a positive quantity and batch number; a quantity of zero or below zeroes the row and
        /// removes it from CheckDetails. An unknown row is added only with a positive quantity.
        /// Example: a row for specId 42 receives 0, gets checkQuantity 0 and an empty batchNo, is
        /// removed, and the following Query leaves it out of the list.
        /// </summary>
        private async Task InputCheckQuantity(Dictionary<string, object> item, InventoryQuantityVModel data)
        {
            var specId = item.GetValueOrDefault("specId").ToLong();
            // Returns null when the specId is not yet counted, which selects the insert branch
            // below.
            var dic = CheckDetails.GetValueOrDefault(specId);
            if (dic != null)
            {
                if (data.Quantity > 0)
                {
                    dic["checkQuantity"] = data.Quantity;
                    dic["batchNo"] = data.BatchNo;
                }
                else
                {
                    // The row is reset before removal, so any other reference to the same
                    // dictionary also shows zero.
                    dic["checkQuantity"] = 0;
                    dic["batchNo"] = string.Empty;

                    CheckDetails.Remove(specId);
                }
            }
            else
            {
                if (data.Quantity > 0)
                {
                    item["checkQuantity"] = data.Quantity;
                    item["batchNo"] = data.BatchNo;
                    // The dialog's own item dictionary is stored, so the list and the map share it
                    // from now on.
                    CheckDetails[specId] = item;
                }
            }

            // Rebuilds the display list so additions and removals appear.
            await Query();
            StateHasChanged();
        }

        /// <summary>
        /// Deletes the check ticket through InvokeInLoading with a warning-type confirmation
        /// message, then shows an info message and navigates back.
        /// </summary>
        private async Task Delete()
        {
            await InvokeInLoading(async () =>
            {
                await this.InventoryCheckService.InventoryCheckDelete(CheckTicket);
            }, async () =>
            {
                await ShowInfo("删除成功");
                await GoBack();
            }, "是否确定删除该存货盘点单？", "", DialogType.Warn, null, true, true, "加载中...");
        }

        /// <summary>
        /// Opens the product picker over this ticket and refreshes the list when the popup returns.
        /// </summary>
        private async Task SelectProduct()
        {
            // Guards against a missing apply ticket before the picker receives it.
            if (ApplyTicket == null)
            {
                await ShowError("加载数据失败");
                return;
            }

            // CheckDetails is passed as the same dictionary instance, so entries the picker adds
            // or removes there are what the following Query displays.
            await OverlayCompService.ShowPopupAsync<CheckProductListOverlayPage, bool>(new Dictionary<string, object>()
            {
                ["ApplyTicket"] = ApplyTicket,
                ["CheckTicket"] = CheckTicket,
                ["SelectedItems"] = CheckDetails,
            });

            await Query();
        }
        #endregion

        #region 页面渲染
        /// <summary>
        /// Builds the page by hand; sequence numbers must stay constant for each call site so
        /// Blazor's diff can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-od-page b-od-page--inventory");
            // The two-argument AddAttribute renders the scope token as an attribute with no value.
            builder.AddAttribute(2, ScopeId);

            // header
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-od-page__header");
            builder.AddAttribute(5, ScopeId);
            builder.OpenComponent<NavBarComp>(6);
            builder.AddComponentParameter(7, "Class", "b-od-page__navbar");
            builder.AddComponentParameter(8, "Title", "存货盘点详情");
            builder.AddComponentParameter(9, "BackUrl", "inventory/check/list");
            // Stores the rendered NavBarComp in RefNavBarComp.
            builder.AddComponentReferenceCapture(10, component => RefNavBarComp = (NavBarComp)component);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(11, "\n");

            // content
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "b-od-page__content");
            builder.AddAttribute(14, ScopeId);

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "b-oi-card");
            builder.AddAttribute(17, ScopeId);
            builder.OpenElement(18, "ul");
            builder.AddAttribute(19, "class", "b-oi-card__list");
            builder.AddAttribute(20, ScopeId);
            builder.AddContent(21, FormItem("存货盘点单号", CheckTicket.no, "b-oi-card__value--bold"));
            builder.AddContent(22, " ");
            builder.AddContent(23, FormItem("盘点批号", CheckTicket.checkNo));
            builder.AddContent(24, " ");
            // Reads warehouseName through the same base-type cast used for warehouseId.
            builder.AddContent(25, FormItem("盘点仓库", ((InventoryCheckApplyVModel)ApplyTicket).warehouseName));
            builder.AddContent(26, " ");
            // Status 0 is shown in the danger style and status 1 in the success style; any other
            // value gets no extra class.
            var statusClass = CheckTicket.status switch
            {
                0 => "b-oi-card__value--danger",
                1 => "b-oi-card__value--success",
                _ => "",
            };
            builder.AddContent(27, FormItem("审核状态", BusinessDefData.GetAuditStatusName(CheckTicket.status), statusClass));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(28, "\n");

            builder.OpenComponent<SearchComp>(29);
            builder.AddComponentParameter(30, "Class", "b-od-page__search");
            builder.AddComponentParameter(31, "Icon", TextInputIcon.Search);
            builder.AddComponentParameter(32, "Placeholder", "商品名称、条码、助记码");
            // SearchComp hands submitted text to Search.
            builder.AddComponentParameter(33, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
            builder.CloseComponent();
            builder.AddMarkupContent(34, "\n");

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "b-od-page__product-card");
            builder.AddAttribute(37, ScopeId);
            builder.OpenComponent<ListComp<Dictionary<string, object>>>(38);
            // The list renders CheckDetailsForShow, so the search filter decides which rows
            // appear.
            builder.AddComponentParameter(39, "Data", CheckDetailsForShow);
            // Tapping or changing a list item opens the quantity dialog for that row.
            builder.AddComponentParameter(40, "OnChangedItem", new System.Func<Dictionary<string, object>, Task>(item => ShowCheckQuantityDailog(item)));
            builder.AddComponentParameter(41, "Class", "b-od-page__product-list");
            builder.AddComponentParameter(42, "ItemClass", "b-product-item b-product-item--inventory-detail");
            // Each item is rendered through RenderProductItem; that method and
            // RenderProductContent use sequence numbers 44 to 113, which is why the parent jumps
            // from 43 to 114.
            builder.AddAttribute(43, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder => RenderProductItem(itemBuilder, item)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.AddMarkupContent(114, "\n");

            // footer
            builder.OpenElement(115, "div");
            builder.AddAttribute(116, "class", "b-od-page__footer");
            builder.AddAttribute(117, ScopeId);
            // Only status 0 gets the delete and continue-counting buttons; every other status
            // shows a read-only total.
            if (CheckTicket.status == 0)
            {
                builder.OpenElement(118, "div");
                builder.AddAttribute(119, "class", "m-action-bar");
                builder.AddAttribute(120, ScopeId);

                builder.OpenElement(121, "button");
                builder.AddAttribute(122, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                builder.AddAttribute(123, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Delete));
                builder.AddAttribute(124, ScopeId);
                builder.AddMarkupContent(125, "删除");
                builder.CloseElement();
                builder.AddMarkupContent(126, "\n");

                builder.OpenElement(127, "button");
                builder.AddAttribute(128, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                builder.AddAttribute(129, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
                builder.AddAttribute(130, ScopeId);
                builder.AddMarkupContent(131, "继续盘点");
                builder.CloseElement();

                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(132, "div");
                builder.AddAttribute(133, "class", "m-total-bar");
                builder.AddAttribute(134, ScopeId);
                builder.OpenElement(135, "div");
                builder.AddAttribute(136, "class", "m-total-bar__total");
                builder.AddAttribute(137, ScopeId);
                // This markup string carries the scope token literally because markup content
                // bypasses the ScopeId attribute calls.
                builder.AddMarkupContent(138, "<span class=\"m-total-bar__text\" b-ic7tjyeeng>合计数量</span>\n");
                builder.OpenElement(139, "span");
                builder.AddAttribute(140, "class", "m-total-bar__count");
                builder.AddAttribute(141, ScopeId);
                // Sums over CheckDetails rather than the filtered list, so the total ignores the
                // search keyword; each quantity goes through Retain4Fix before being added.
                builder.AddContent(142, CheckDetails.Values.Sum(o => DecimalExtend.Retain4Fix(o.GetValueOrDefault("checkQuantity").ToDecimal())));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Wraps one row in ListItemTemplate and renders its body through RenderProductContent.
        /// </summary>
        private void RenderProductItem(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(44);
            builder.AddComponentParameter(45, "Item", item);
            builder.AddAttribute(46, "ChildContent", (RenderFragment)(content => RenderProductContent(content, item)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders a row's image, name, counted quantity, barcode, spec, unit, optional sale price
        /// and optional batch number.
        /// </summary>
        private void RenderProductContent(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            // image
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "b-product-item__image");
            builder.AddAttribute(49, ScopeId);
            builder.OpenComponent<ImgComp>(50);
            builder.AddComponentParameter(51, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
            // Falls back to this placeholder image when ImgComp has no usable address.
            builder.AddComponentParameter(52, "ImgDefUrl", "/images/empty/product_image_empty.png");
            builder.AddComponentParameter(53, "Alt", item.GetValueOrDefault("productName").ToStr());
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(54, "\n");

            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "b-product-item__content");
            builder.AddAttribute(57, ScopeId);

            // name and counted quantity
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "d-flex align-center");
            builder.AddAttribute(60, ScopeId);
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "b-product-item__name");
            builder.AddAttribute(63, ScopeId);
            builder.AddContent(64, item.GetValueOrDefault("productName"));
            builder.CloseElement();
            builder.AddMarkupContent(65, "\n");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "b-product-item__count");
            builder.AddAttribute(68, ScopeId);
            // The counted quantity is passed through Retain4Fix before display, as in the footer
            // total.
            builder.AddContent(69, DecimalExtend.Retain4Fix(item.GetValueOrDefault("checkQuantity").ToDecimal()));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(70, "\n");

            // barcode and spec
            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "d-flex align-center");
            builder.AddAttribute(73, ScopeId);
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "b-product-item__barcode");
            builder.AddAttribute(76, ScopeId);
            builder.AddContent(77, item.GetValueOrDefault("productNo"));
            builder.CloseElement();
            builder.AddMarkupContent(78, "\n");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "b-product-item__spec-field");
            builder.AddAttribute(81, ScopeId);
            builder.AddMarkupContent(82, "<label b-ic7tjyeeng>规格：</label>\n");
            builder.OpenElement(83, "span");
            builder.AddAttribute(84, ScopeId);
            builder.AddContent(85, item.GetValueOrDefault("specName"));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(86, "\n");

            // detail fields
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "b-product-item__detail-fields");
            builder.AddAttribute(89, ScopeId);

            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "b-product-item__detail-field");
            builder.AddAttribute(92, ScopeId);
            builder.AddMarkupContent(93, "<label class=\"b-product-item__detail-label\" b-ic7tjyeeng>单位</label>\n");
            builder.OpenElement(94, "span");
            builder.AddAttribute(95, "class", "b-product-item__detail-value");
            builder.AddAttribute(96, ScopeId);
            builder.AddContent(97, item.GetValueOrDefault("unitName"));
            builder.CloseElement();
            builder.CloseElement();

            // The sale price column appears only when CanViewPrice allows SalePrice for the
            // current user.
            if (CanViewPrice(PriceType.SalePrice))
            {
                builder.OpenElement(98, "div");
                builder.AddAttribute(99, "class", "b-product-item__detail-field");
                builder.AddAttribute(100, ScopeId);
                builder.AddMarkupContent(101, "<label class=\"b-product-item__detail-label\" b-ic7tjyeeng>单价</label>\n");
                builder.OpenElement(102, "span");
                builder.AddAttribute(103, "class", "b-product-item__detail-value");
                builder.AddAttribute(104, ScopeId);
                // Prices are shown through Retain2Fix, unlike quantities, which use Retain4Fix.
                builder.AddContent(105, DecimalExtend.Retain2Fix(item.GetValueOrDefault("salePrice").ToDecimal()));
                builder.CloseElement();
                builder.CloseElement();
            }

            // The batch number field appears only for rows whose batchStockFlag equals 1, and
            // spans two columns.
            if (item.GetValueOrDefault("batchStockFlag").ToInt() == 1)
            {
                builder.OpenElement(106, "div");
                builder.AddAttribute(107, "class", "b-product-item__detail-field b-product-item__detail-field--colspan-2");
                builder.AddAttribute(108, ScopeId);
                builder.AddMarkupContent(109, "<label class=\"b-product-item__detail-label\" b-ic7tjyeeng>批号</label>\n");
                builder.OpenElement(110, "span");
                builder.AddAttribute(111, "class", "b-product-item__detail-value");
                builder.AddAttribute(112, ScopeId);
                builder.AddContent(113, item.GetValueOrDefault("batchNo"));
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Returns a fragment for one label/value pair in the header card; its sequence numbers 143
        /// to 154 do not overlap those of the rest of the page.
        /// </summary>
        private RenderFragment FormItem(string title, string value, string className = "")
        {
            return builder =>
            {
                builder.OpenElement(143, "li");
                builder.AddAttribute(144, "class", "b-oi-card__item");
                builder.AddAttribute(145, ScopeId);

                builder.OpenElement(146, "div");
                builder.AddAttribute(147, "class", "b-oi-card__label");
                builder.AddAttribute(148, ScopeId);
                builder.AddContent(149, title);
                builder.CloseElement();
                builder.AddMarkupContent(150, "\n");

                builder.OpenElement(151, "div");
                // className is appended after a space, so the default empty string leaves just the
                // base class with a trailing space, and a value such as the bold modifier becomes
                // a second class.
                builder.AddAttribute(152, "class", "b-oi-card__value " + className);
                builder.AddAttribute(153, ScopeId);
                builder.AddContent(154, value);
                builder.CloseElement();

                builder.CloseElement();
            };
        }
        #endregion
    }
}
