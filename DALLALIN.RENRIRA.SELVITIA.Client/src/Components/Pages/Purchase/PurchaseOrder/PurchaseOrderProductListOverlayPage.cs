/*
 * Shows a paged, category-tabbed product list for picking items into a purchase order, keeping the
 * picks in SelectedItems keyed by spec id. Init prepares the request data, loads the tabs and,
 * when the setting is on, loads spec ids used for a duplicate-order warning. Quantities come from
 * each row's stepper or from a popup, and both paths end in InputQuantity. InputQuantity checks
 * the price rules, writes quantity, qty and price onto the list row and the selection, then
 * re-renders. RefreshProductSelectInfo copies the selection back onto the rows after the cart page
 * closes, and OnEnter hands the selection to a confirm page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder
{
    /// <summary>
    /// 采购订单商品列表叠加页面
    /// </summary>
    public class PurchaseOrderProductListOverlayPage : BasePurchaseProductListOverlayPage<PurchaseOrderVModel>
    {
        /// <summary>
        /// Added as a bare attribute to every element this page renders so scoped styles match. The
        /// same literal is also written inside the raw markup strings below, so the constant and
        /// those strings must change together.
        /// </summary>
        private const string CssScope = "b-djbdyihhxf";

        /// <summary>
        /// Spec ids checked by InputQuantity before adding a new selection. It stays empty unless
        /// sameProductInOrderTip is "1", and then no duplicate confirmation is ever asked.
        /// </summary>
        private List<long> OrderTipSpecIds { get; set; } = [];

        /// <summary>
        /// Runs the three loading steps one after another, each awaited before the next starts.
        /// </summary>
        protected override async Task Init()
        {
            InitRequestData();
            await LoadTabs();
            await LoadOrderTipSpecIds();
        }

        private async Task LoadOrderTipSpecIds()
        {
            // The setting is compared as the string "1". Any other value, including null, skips
            // the service call and leaves the list empty.
            if (Setting.sameProductInOrderTip == "1")
            {
                OrderTipSpecIds = await PurchaseOrderService.GetOrderTipSpecIds(0);
            }
        }

        protected override void RefreshProductSelectInfo()
        {
            // Syncs every row on the current page with SelectedItems by spec id. Selected rows
            // take price, quantity and qty from the selection. All other rows are reset, so a spec
            // removed in the cart no longer shows a quantity here.
            foreach (var listItem in Result.list)
            {
                var curSpecId = listItem.GetValueOrDefault("specId").ToLong();
                var row = SelectedItems.GetValueOrDefault(curSpecId);
                if (row != null)
                {
                    listItem["price"] = row.GetValueOrDefault("price");
                    listItem["quantity"] = row.GetValueOrDefault("quantity");
                    listItem["qty"] = row.GetValueOrDefault("qty");
                }
                else
                {
                    // Price is removed rather than set to 0, matching the removal branch of
                    // InputQuantity, so an unselected row keeps no entered price.
                    listItem.Remove("price");
                    listItem["quantity"] = 0;
                    listItem["qty"] = 0;
                }
            }
        }

        protected override async Task ShowProductQuantityPopup(Dictionary<string, object> item)
        {
            // The popup gets a deep clone of the row, so edits made in the popup do not touch the
            // displayed row until submit. The bool returned by the submit callback is passed back
            // to the popup.
            var productQuantityPopup = await OverlayCompService.ShowPopupAsync<PurchaseOrderProductQuantityPopup>(new Dictionary<string, object>
            {
                ["Current"] = item.DeepCloneByEmit(),
                ["OnSubmit"] = new Func<Dictionary<string, object>, decimal, decimal, Task<bool>>(async (item, purPrice, quantity) =>
                {
                    // The live row is looked up again by specId instead of using the clone,
                    // because InputQuantity must write to the dictionary the list actually
                    // renders. If the list was reloaded and no longer holds that spec, an error is
                    // shown and false is returned.
                    var row = Result.list.FirstOrDefault(o => o.GetValueOrDefault("specId").ToLong() == item.GetValueOrDefault("specId").ToLong());
                    if (row == null)
                    {
                        await ShowError("找不到商品记录");
                        return false;
                    }
                    return await InputQuantity(row, purPrice, quantity);
                }),
            });
        }

        protected override async Task OnEnter()
        {
            // The SelectedItems dictionary object itself is passed, not a copy, so the confirm
            // page works on the same selection this page holds.
            await OverlayCompService.ShowPageAsync<PurchaseOrderProductListConfirmOverlayPage>(new Dictionary<string, object>
            {
                ["Ticket"] = Ticket,
                ["SelectedItems"] = SelectedItems,
            });
        }

        /// <summary>
        /// Both price checks only fire when quantity is above 0, so setting a quantity to 0 always
        /// passes and removes the selection. On a failed check nothing is stored and false is
        /// returned.
        /// </summary>
        private async Task<bool> InputQuantity(Dictionary<string, object> item, decimal purPrice, decimal quantity)
        {
            //全局配置商品进价不能为零，或者采购进价大于商品档案进价时，需要提醒
            if (Setting.purPriceIsZero == "0")
            {
                // Example: purPriceIsZero is "0", the price is 0 and the quantity is 3, so the
                // product name is reported and the entry is rejected.
                if (purPrice == 0 && quantity > 0)
                {
                    await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]进价不能为0");
                    StateHasChanged();
                    return false;
                }
            }

            if (Setting.purchasePriceTip == "1")
            {
                // The comparison is strict. With basePurPrice 10, a price of 12 is rejected and a
                // price of 10 is accepted.
                if (purPrice > item.GetValueOrDefault("basePurPrice").ToDecimal() && quantity > 0)
                {
                    await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]采购进价不能大于商品档案进价");
                    StateHasChanged();
                    return false;
                }
            }

            // Used only to derive qty from quantity through Divide4Fix, so qty is recomputed on
            // every change.
            var purchaseSpec = item.GetValueOrDefault("purchaseSpec").ToDecimal();

            // Only the confirm branch replaces flag with Invoke's result, and every other path
            // returns true, including the rejected-by-nothing case of a new spec with quantity 0.
            var flag = true;
            var specId = item.GetValueOrDefault("specId").ToLong();
            var rowItem = SelectedItems.GetValueOrDefault(specId);
            // A spec not yet selected is added only when quantity is above 0. A new spec entered
            // with quantity 0 changes nothing.
            if (rowItem == null)
            {
                if (quantity > 0)
                {
                    //如果订单里已存在
                    if(OrderTipSpecIds.Contains(specId))
                    {
                        // The field writes and the insert happen inside the action passed to
                        // Invoke, so the spec is added only if the dialog runs that action. The
                        // remaining arguments are passed through as given.
                        flag = await Invoke(async () =>
                        {
                            item["quantity"] = quantity;
                            item["qty"] = Divide4Fix(quantity, purchaseSpec, 1);
                            item["price"] = purPrice;
                            SelectedItems[specId] = item;
                            await Task.CompletedTask;
                        },null,"该商品在其他未过期的采购订单中已存在，是否继续添加？","", DialogType.CommonConfirm, null, true, true);
                    }
                    else
                    {
                        item["quantity"] = quantity;
                        item["qty"] = Divide4Fix(quantity, purchaseSpec, 1);
                        item["price"] = purPrice;
                        // The row dictionary itself is stored as the selection, so later writes to
                        // this row also change the selected entry.
                        SelectedItems[specId] = item;
                    }
                }
            }
            else
            {
                // An existing selection may be a different dictionary from the row, for example
                // after the list was reloaded, so both are updated and the row copies qty from the
                // selection.
                if (quantity > 0)
                {
                    rowItem["quantity"] = quantity;
                    rowItem["qty"] = Divide4Fix(quantity, purchaseSpec, 1);
                    rowItem["price"] = purPrice;
                    item["quantity"] = quantity;
                    item["qty"] = rowItem["qty"];
                    item["price"] = purPrice;
                }
                else
                {
                    // A quantity of 0 or below clears the row and drops the spec from the
                    // selection, so both footer totals go down.
                    item["quantity"] = 0;
                    item["qty"] = 0;
                    item.Remove("price");
                    SelectedItems.Remove(specId);
                }
            }
            // Re-renders so the footer count and quantity total reflect the change.
            StateHasChanged();
            return flag;
        }

        private async Task GotoShopCart()
        {
            // The cart page gets the same SelectedItems object and can change or remove entries in
            // it. Once it closes, RefreshProductSelectInfo brings the visible rows back in line.
            await OverlayCompService.ShowPageAsync<PurchaseOrderProductShopCartOverlayPage, bool>(new Dictionary<string, object>
            {
                ["Ticket"] = Ticket,
                ["Setting"] = Setting,
                ["SelectedItems"] = SelectedItems,
            });
            RefreshProductSelectInfo();
        }

        /// <summary>
        /// Wraps the whole page in OverlayPageLayoutComp, with RenderPage as its child content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<OverlayPageLayoutComp>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderPage);
            builder.CloseComponent();
        }

        private void RenderPage(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals, each unique to its call site across all the
            // render methods. Inside loops the same numbers repeat every iteration, which the
            // renderer expects. Computing them at runtime or reusing one at another call site
            // would break how elements are matched between renders.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "b-pl-page");
            builder.AddAttribute(4, CssScope);
            RenderHeader(builder);
            builder.AddMarkupContent(17, "\n        ");
            RenderContent(builder);
            builder.AddMarkupContent(120, "\n        ");
            RenderFooter(builder);
            builder.AddMarkupContent(157, "\n        ");
            RenderSortOptions(builder);
            builder.CloseElement();
            builder.AddMarkupContent(168, "\n    ");
            // Scans from the floating ball go to the same ScanValueChanged handler as the scan
            // button in the search box.
            builder.OpenComponent<FloatingBallComp>(169);
            builder.AddComponentParameter(170, "ScanValueChanged", EventCallback.Factory.Create<string>(this, ScanValueChanged));
            builder.CloseComponent();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "b-pl-page__header");
            builder.AddAttribute(7, CssScope);
            builder.OpenComponent<NavBarComp>(8);
            builder.AddComponentParameter(9, "Title", "采购订单商品");
            // The back button runs OnEsc.
            builder.AddComponentParameter(10, "OnGoBack", new Func<Task>(async () => await OnEsc()));
            builder.AddAttribute(11, "NavBarRight", (RenderFragment)(navBuilder =>
            {
                navBuilder.OpenElement(12, "button");
                navBuilder.AddAttribute(13, "class", "m-sort-btn");
                // The sort button in the nav bar calls ToggleSortOption.
                navBuilder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ToggleSortOption()));
                navBuilder.AddAttribute(15, CssScope);
                navBuilder.AddMarkupContent(16, "<span class=\"m-sort-btn__text\" b-djbdyihhxf>排序</span>\n                        <i class=\"m-sort-btn__icon iconfont icon-triangle-down\" b-djbdyihhxf></i>");
                navBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "b-pl-page__content");
            builder.AddAttribute(20, CssScope);

            builder.OpenComponent<SearchComp>(21);
            builder.AddComponentParameter(22, "Class", "b-pl-page__search");
            builder.AddComponentParameter(23, "Icon", TextInputIcon.Search);
            builder.AddComponentParameter(24, "Placeholder", "商品名称、条码、助记码、规格码");
            builder.AddComponentParameter(25, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
            builder.AddComponentParameter(26, "OnScan", EventCallback.Factory.Create<string>(this, ScanValueChanged));
            builder.AddComponentParameter(27, "ShowScan", true);
            builder.CloseComponent();
            builder.AddMarkupContent(28, "\n            ");

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "m-sidebar b-pl-page__sidebar");
            builder.AddAttribute(31, CssScope);

            //分类导航
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "m-sidebar__nav");
            builder.AddAttribute(34, CssScope);
            builder.OpenElement(35, "ul");
            builder.AddAttribute(36, "class", "m-sidebar__nav-list");
            builder.AddAttribute(37, CssScope);
            // Renders one sidebar entry per tab. An entry is highlighted only when its Value
            // equals CurTab's, so no entry is highlighted while CurTab is null.
            foreach (var tab in Tabs)
            {
                var isActive = CurTab != null && tab.Value == CurTab.Value;
                builder.OpenElement(38, "li");
                builder.AddAttribute(39, "class", "m-sidebar__nav-item " + (isActive ? "m-sidebar__nav-item--active" : string.Empty));
                // The tab variable is captured per iteration, so each click passes its own tab to
                // TabChange.
                builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await TabChange(tab)));
                builder.AddAttribute(41, CssScope);
                builder.AddContent(42, tab.Text);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(43, "\n                ");

            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "m-sidebar__content");
            builder.AddAttribute(46, CssScope);
            // Subcategory tags appear only when the current tab has children. CurChildTab marks
            // the selected child, and choosing one goes through TabChildChange.
            if (CurTab != null && CurTab.Children.Count > 0)
            {
                builder.OpenComponent<TagGroupPartOverlayComp<TextValueChildrenVModel<long>, long>>(47);
                builder.AddComponentParameter(48, "Class", "b-pl-page__category-nav");
                builder.AddComponentParameter(49, "OverlayClass", "m-mud-overlay-content--full");
                builder.AddComponentParameter(50, "Items", CurTab.Children);
                builder.AddComponentParameter(51, "Absolute", true);
                builder.AddComponentParameter(52, "SelectItem", CurChildTab);
                builder.AddComponentParameter(53, "OnSelectedCallback", new Func<TextValueChildrenVModel<long>, Task>(child => TabChildChange(child)));
                builder.CloseComponent();
            }

            // The paged list renders Result. Paging loads further pages, and tapping an item opens
            // the quantity popup.
            builder.OpenComponent<ListPagingComp<Dictionary<string, object>>>(54);
            builder.AddComponentParameter(55, "Class", "flex-1 overflow-y-auto");
            builder.AddComponentParameter(56, "ListClass", "b-pl-page__product-list");
            builder.AddComponentParameter(57, "ItemClass", "b-product-item");
            builder.AddComponentParameter(58, "PageData", Result);
            builder.AddComponentParameter(59, "OnPaging", new Func<int, Task>(Paging));
            builder.AddComponentParameter(60, "OnChangedItem", new Func<Dictionary<string, object>, Task>(product => ShowProductQuantityPopup(product)));
            builder.AddAttribute(61, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(product => itemBuilder => RenderProductItem(itemBuilder, product)));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderProductItem(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(62);
            builder.AddComponentParameter(63, "Item", item);
            builder.AddAttribute(64, "ChildContent", (RenderFragment)(content =>
            {
                //图片和库存
                content.OpenElement(65, "div");
                content.AddAttribute(66, "class", "b-product-item__thumb");
                content.AddAttribute(67, CssScope);
                content.OpenElement(68, "div");
                content.AddAttribute(69, "class", "b-product-item__image");
                content.AddAttribute(70, CssScope);
                content.OpenComponent<ImgComp>(71);
                // ImgComp gets the stored image address, with a fixed default image for when that
                // address is not used.
                content.AddComponentParameter(72, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
                content.AddComponentParameter(73, "ImgDefUrl", "/images/empty/product_image_empty.png");
                content.AddComponentParameter(74, "Alt", item.GetValueOrDefault("productName").ToStr());
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(75, "\n                                    ");
                content.OpenElement(76, "div");
                content.AddAttribute(77, "class", "b-product-item__stock");
                content.AddAttribute(78, CssScope);
                content.AddMarkupContent(79, "\n                                        库存 ");
                // The stock value goes through ToDecimal before display.
                content.AddContent(80, item.GetValueOrDefault("warehouseStock").ToDecimal());
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(81, "\n                                ");

                //商品信息
                content.OpenElement(82, "div");
                content.AddAttribute(83, "class", "b-product-item__content");
                content.AddAttribute(84, CssScope);
                content.OpenElement(85, "div");
                content.AddAttribute(86, "class", "b-product-item__name");
                content.AddAttribute(87, CssScope);
                content.AddContent(88, item.GetValueOrDefault("productName"));
                content.CloseElement();
                content.AddMarkupContent(89, "\n                                    ");
                content.OpenElement(90, "div");
                content.AddAttribute(91, "class", "b-product-item__barcode");
                content.AddAttribute(92, CssScope);
                content.AddContent(93, item.GetValueOrDefault("productNo"));
                content.CloseElement();
                content.AddMarkupContent(94, "\n                                    ");
                content.OpenElement(95, "div");
                content.AddAttribute(96, "class", "b-product-item__spec-field");
                content.AddAttribute(97, CssScope);
                content.AddMarkupContent(98, "<label b-djbdyihhxf>规格&nbsp;</label>\n                                        ");
                content.OpenElement(99, "span");
                content.AddAttribute(100, CssScope);
                content.AddContent(101, item.GetValueOrDefault("specName"));
                content.CloseElement();
                content.CloseElement();
                // The purchase price block is rendered only when CanViewPrice allows the purchase
                // price type.
                if (CanViewPrice(PriceType.PurchasePrice))
                {
                    content.OpenElement(102, "div");
                    content.AddAttribute(103, "class", "b-product-item__price");
                    content.AddAttribute(104, CssScope);
                    content.AddContent(105, GetPurPrice(item));
                    content.CloseElement();
                }

                //数量
                content.OpenElement(106, "div");
                content.AddAttribute(107, "class", "d-flex align-center mt-auto");
                content.AddAttribute(108, CssScope);
                content.OpenComponent<StepperComp>(109);
                content.AddComponentParameter(110, "Class", "b-product-item__stepper");
                content.AddComponentParameter(111, "Format", NumberInputFormat.Decimal4);
                content.AddComponentParameter(112, "Min", (decimal?)0m);
                // The stepper shows the row's quantity, which is the field InputQuantity and
                // RefreshProductSelectInfo write. It allows four decimals and no value below 0.
                content.AddComponentParameter(113, "Value", item.GetValueOrDefault("quantity").ToDecimal());
                // Stepper edits use GetPurPrice for the price, so they go through the same price
                // checks as the popup but keep the row's current price.
                content.AddComponentParameter(114, "OnValueChanged", new Func<decimal, Task>(async val => await InputQuantity(item, GetPurPrice(item), val)));
                content.CloseComponent();
                content.AddMarkupContent(115, "\n                                        ");
                content.OpenElement(116, "div");
                content.AddAttribute(117, "class", "b-product-item__unit");
                content.AddAttribute(118, CssScope);
                content.AddContent(119, item.GetValueOrDefault("unitName"));
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void RenderFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(121, "div");
            builder.AddAttribute(122, "class", "b-pl-page__footer");
            builder.AddAttribute(123, CssScope);

            builder.OpenElement(124, "div");
            builder.AddAttribute(125, "class", "m-prompt");
            builder.AddAttribute(126, CssScope);
            builder.AddMarkupContent(127, "<label class=\"m-prompt__label\" b-djbdyihhxf>查看详情</label>\n                ");
            builder.OpenElement(128, "button");
            builder.AddAttribute(129, "class", "m-prompt__action-btn");
            builder.AddAttribute(130, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GotoShopCart));
            builder.AddAttribute(131, CssScope);
            builder.AddMarkupContent(132, "<span b-djbdyihhxf>已选商品</span>\n                    <i class=\"iconfont icon-double-arrow-right\" b-djbdyihhxf></i>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(133, "\n            ");

            builder.OpenElement(134, "div");
            builder.AddAttribute(135, "class", "m-total-bar b-pl-page__total-bar");
            builder.AddAttribute(136, CssScope);
            builder.OpenElement(137, "div");
            builder.AddAttribute(138, "class", "m-total-bar__total");
            builder.AddAttribute(139, CssScope);
            builder.AddMarkupContent(140, "<span class=\"m-total-bar__text\" b-djbdyihhxf>已选件数</span>\n                    ");
            builder.OpenElement(141, "span");
            builder.AddAttribute(142, "class", "m-total-bar__count");
            builder.AddAttribute(143, CssScope);
            // The count is the number of distinct selected specs, and the total adds their
            // quantities. Example: two specs at 3 and 2.5 show 2 and 5.5.
            builder.AddContent(144, SelectedItems.Count);
            builder.CloseElement();
            builder.AddMarkupContent(145, "\n                    ");
            builder.AddMarkupContent(146, "<span class=\"m-total-bar__text\" b-djbdyihhxf>，数量</span>\n                    ");
            builder.OpenElement(147, "span");
            builder.AddAttribute(148, "class", "m-total-bar__count");
            builder.AddAttribute(149, CssScope);
            builder.AddContent(150, SelectedItems.Values.Sum(o => o.GetValueOrDefault("quantity").ToDecimal()));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(151, "\n                ");
            builder.OpenElement(152, "button");
            builder.AddAttribute(153, "class", "m-total-bar__btn m-total-bar__btn--primary");
            // The confirm button opens the confirm page through OnEnter.
            builder.AddAttribute(154, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddAttribute(155, CssScope);
            builder.AddMarkupContent(156, "选好了");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderSortOptions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SortOptionPartOverlayComp>(158);
            // Sort options come from BusinessDefData.TicketProductSortOptions, and submitting them
            // runs Sort.
            builder.AddComponentParameter(159, "Items", BusinessDefData.TicketProductSortOptions);
            builder.AddComponentParameter(160, "OnSubmit", EventCallback.Factory.Create(this, Sort));
            builder.AddComponentParameter(161, "Class", "m-mud-overlay-content--full");
            builder.AddComponentParameter(162, "Style", "top: 5.5rem;");
            builder.AddComponentParameter(163, "SortName", RequestData.sortName);
            // The sort name and sort type changes are written straight into RequestData, so the
            // next list request uses the chosen order.
            builder.AddComponentParameter(164, "SortNameChanged", EventCallback.Factory.Create<string>(this, value => { RequestData.sortName = value; }));
            builder.AddComponentParameter(165, "SortType", RequestData.sortType);
            builder.AddComponentParameter(166, "SortTypeChanged", EventCallback.Factory.Create<string>(this, value => { RequestData.sortType = value; }));
            // Keeps the rendered overlay instance in RefSortOptionPartOverlayComp, which is set
            // again on each render.
            builder.AddComponentReferenceCapture(167, value => RefSortOptionPartOverlayComp = (SortOptionPartOverlayComp)value);
            builder.CloseComponent();
        }
    }
}
