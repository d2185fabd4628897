/*
 * Builds the wholesale sell product picker shown as an overlay page, and wires its controls to
 * behaviour held in BaseWholesaleProductListOverlayPage. The page renders a search bar, tabs with
 * optional sub-categories, a paged product list, a selection footer and a sort panel. Quantity
 * edits go through a popup or an inline stepper, and both paths end in InputQuantity on the list
 * entry. The page opens three other pages in turn: the quantity popup, the shop cart page and the
 * confirm page. Each receives the shared Ticket, Setting and SelectedItems.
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
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell
{
    /// <summary>
    /// Written as a hand-built render tree rather than Razor markup. Data loading, paging, search,
    /// tab state and SelectedItems come from the generic base class; this subclass supplies the
    /// sell-specific popups, pages and layout.
    /// </summary>
    public class WholesaleSellProductListOverlayPage : BaseWholesaleProductListOverlayPage<WholesaleSellVModel>
    {
        /// <summary>
        /// Added as a value-less attribute to every element, so the component's scoped CSS
        /// selectors match. The same token is also embedded in the literal markup strings below, so
        /// changing it here alone would unstyle those fragments.
        /// </summary>
        private const string CssScope = "b-i6la4h89wz";

        /// <summary>
        /// Opens the quantity popup for one list row. The popup is given the result of
        /// DeepCloneByEmit instead of the row itself, so edits made in the popup reach the list
        /// only through SetData on submit.
        /// </summary>
        protected override async Task ShowProductQuantityPopup(WholesaleTicketProductVModel item)
        {
            await OverlayCompService.ShowPopupAsync<WholesaleSellProductQuantityPopup>(
                new Dictionary<string, object?>
                {
                        { nameof(WholesaleSellProductQuantityPopup.Current), item.DeepCloneByEmit() },
                        { nameof(WholesaleSellProductQuantityPopup.Setting), Setting },
                        {
                            nameof(WholesaleSellProductQuantityPopup.OnSubmit), new Func<WholesaleTicketProductVModel, Task<bool>>(async (newItem) =>
                            {
                                // The submitted model is matched back to the list by specId rather
                                // than by reference, because it is not the same instance as the
                                // row. If two rows share a specId, FirstOrDefault takes the first
                                // one.
                                var target = Result.list.FirstOrDefault(o => o.specId == newItem.specId);
                                // Happens when the list was reloaded or paged while the popup was
                                // open and the spec is no longer in Result.list. Returning false
                                // reports the failed submit to the popup.
                                if (target == null)
                                {
                                    await ShowError("找不到商品记录");
                                    return false;
                                }
                                // The popup's values are copied onto the live row before
                                // InputQuantity runs, so it validates and records the row that the
                                // list actually renders.
                                target.SetData(newItem);
                                return await InputQuantity(target);
                            })
                        }
                });
        }

        /// <summary>
        /// Runs when the user taps the confirm button in the footer. The wrapping call goes through
        /// Invoke from the base class.
        /// </summary>
        protected override async Task OnEnter()
        {
            await Invoke(async () =>
            {
                // 先验证有没有问题
                CheckSubmitData();
                // This line is reached only if CheckSubmitData returns normally; an exception from
                // it skips opening the confirm page.
                await OverlayCompService.ShowPageAsync<WholesaleSellProductListConfirmOverlayPage>(new Dictionary<string, object?>
                 {
                    { nameof(WholesaleSellProductListConfirmOverlayPage.Ticket), Ticket },
                    { nameof(WholesaleSellProductListConfirmOverlayPage.SelectedItems), SelectedItems },
                    { nameof(WholesaleSellProductListConfirmOverlayPage.Setting), Setting }
                 });
            });
        }

        /// <summary>
        /// Opens the cart page for the current selection. The page is typed to return a bool, but
        /// that result is not used here.
        /// </summary>
        async Task GotoShopCart()
        {
            await OverlayCompService.ShowPageAsync<WholesaleSellProductShopCartOverlayPage, bool>(
            new Dictionary<string, object?>
            {
                {nameof(WholesaleSellProductShopCartOverlayPage.Ticket),Ticket },
                {nameof(WholesaleSellProductShopCartOverlayPage.Setting), Setting },
                {nameof(WholesaleSellProductShopCartOverlayPage.SelectedItems), SelectedItems },
            });
            // Runs only after the cart page's task completes. The selection info is recomputed
            // from whatever state the cart page left behind, so counts on this page stay current.
            RefreshProductSelectInfo();
        }

        /// <summary>
        /// The integer passed with each frame is its sequence number, which Blazor's diff uses to
        /// match frames between renders. Each number is fixed per source position and unique across
        /// this method and BuildProductItem (65–128 is reserved there, and this method resumes at
        /// 129), so any new frame needs an unused constant.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<OverlayPageLayoutComp>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(page =>
            {
                page.OpenElement(2, "div");
                page.AddAttribute(3, "class", "b-pl-page");
                page.AddAttribute(4, CssScope);

                page.OpenElement(5, "div");
                page.AddAttribute(6, "class", "b-pl-page__header");
                page.AddAttribute(7, CssScope);
                page.OpenComponent<NavBarComp>(8);
                page.AddComponentParameter(9, "Title", "批发销售商品");
                // The back button routes to OnEsc, so it behaves the same as the base class's
                // escape handling.
                page.AddComponentParameter(10, "OnGoBack", new Func<Task>(async () => await OnEsc()));
                page.AddAttribute(11, "NavBarRight", (RenderFragment)(navRight =>
                {
                    navRight.OpenElement(12, "button");
                    navRight.AddAttribute(13, "class", "m-sort-btn");
                    // Only toggles the sort panel; the sort values themselves are bound further
                    // down on SortOptionPartOverlayComp.
                    navRight.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ToggleSortOption()));
                    navRight.AddAttribute(15, CssScope);
                    navRight.AddMarkupContent(16, "<span class=\"m-sort-btn__text\" b-i6la4h89wz>排序</span>\n                        <i class=\"m-sort-btn__icon iconfont icon-triangle-down\" b-i6la4h89wz></i>");
                    navRight.CloseElement();
                }));
                page.CloseComponent();
                page.CloseElement();
                page.AddMarkupContent(17, "\n        ");

                page.OpenElement(18, "div");
                page.AddAttribute(19, "class", "b-pl-page__content");
                page.AddAttribute(20, CssScope);
                page.OpenComponent<SearchComp>(21);
                page.AddComponentParameter(22, "Class", "b-pl-page__search");
                page.AddComponentParameter(23, "Icon", TextInputIcon.Search);
                page.AddComponentParameter(24, "Placeholder", "商品名称、条码、助记码、规格码");
                // Typed search and scanned codes come in through separate callbacks. The floating
                // ball at the bottom reuses the same ScanValueChanged handler, so both scan
                // sources behave alike.
                page.AddComponentParameter(25, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
                page.AddComponentParameter(26, "OnScan", EventCallback.Factory.Create<string>(this, ScanValueChanged));
                page.AddComponentParameter(27, "ShowScan", true);
                page.CloseComponent();
                page.AddMarkupContent(28, "\n            ");

                page.OpenElement(29, "div");
                page.AddAttribute(30, "class", "m-sidebar b-pl-page__sidebar");
                page.AddAttribute(31, CssScope);
                page.OpenElement(32, "div");
                page.AddAttribute(33, "class", "m-sidebar__nav");
                page.AddAttribute(34, CssScope);
                page.OpenElement(35, "ul");
                page.AddAttribute(36, "class", "m-sidebar__nav-list");
                page.AddAttribute(37, CssScope);
                // Numbers 38–42 repeat on every pass of the loop, which is the expected pattern
                // for loops in a render tree; the diff tells siblings apart by order.
                foreach (var tab in Tabs)
                {
                    page.OpenElement(38, "li");
                    // The active modifier is added when the tab's Value equals CurTab's Value.
                    // Inactive items get a trailing space with an empty modifier, which is
                    // harmless in a class list.
                    page.AddAttribute(39, "class", "m-sidebar__nav-item " + (tab.Value == CurTab?.Value ? "m-sidebar__nav-item--active" : string.Empty));
                    page.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await TabChange(tab)));
                    page.AddAttribute(41, CssScope);
                    page.AddContent(42, tab.Text);
                    page.CloseElement();
                }
                page.CloseElement();
                page.CloseElement();
                page.AddMarkupContent(43, "\n                ");

                page.OpenElement(44, "div");
                page.AddAttribute(45, "class", "m-sidebar__content");
                page.AddAttribute(46, CssScope);
                // The sub-category strip is rendered only when the current tab has children. A
                // null CurTab or an empty Children list leaves only the product list in the
                // content area.
                if (CurTab != null && CurTab.Children.Count > 0)
                {
                    page.OpenComponent<TagGroupPartOverlayComp<TextValueChildrenVModel<long>, long>>(47);
                    page.AddComponentParameter(48, "Class", "b-pl-page__category-nav");
                    page.AddComponentParameter(49, "OverlayClass", "m-mud-overlay-content--full");
                    page.AddComponentParameter(50, "Items", CurTab.Children);
                    page.AddComponentParameter(51, "Absolute", true);
                    page.AddComponentParameter(52, "SelectItem", CurChildTab);
                    page.AddComponentParameter(53, "OnSelectedCallback", new Func<TextValueChildrenVModel<long>, Task>(item => TabChildChange(item)));
                    page.CloseComponent();
                }
                // The list gets Result directly, so paging appends or replaces through the base
                // Paging method and this render simply reflects Result on the next pass.
                page.OpenComponent<ListPagingComp<WholesaleTicketProductVModel>>(54);
                page.AddComponentParameter(55, "Class", "flex-1 overflow-y-auto");
                page.AddComponentParameter(56, "ListClass", "b-pl-page__product-list");
                page.AddComponentParameter(57, "ItemClass", "b-product-item");
                page.AddComponentParameter(58, "PageData", Result);
                page.AddComponentParameter(59, "OnPaging", new Func<int, Task>(Paging));
                // Tapping a row opens the same popup as ShowProductQuantityPopup, which is the
                // second way to set quantity besides the inline stepper.
                page.AddComponentParameter(60, "OnChangedItem", new Func<WholesaleTicketProductVModel, Task>(item => ShowProductQuantityPopup(item)));
                page.AddAttribute(61, "ItemTemplate", (RenderFragment<WholesaleTicketProductVModel>)(item => itemBuilder =>
                {
                    itemBuilder.OpenComponent<ListItemTemplate<WholesaleTicketProductVModel>>(62);
                    itemBuilder.AddComponentParameter(63, "Item", item);
                    // Row contents are built in BuildProductItem so the long item markup stays out
                    // of this method. It still writes into the same frame-numbering space.
                    itemBuilder.AddAttribute(64, "ChildContent", (RenderFragment)(row => BuildProductItem(row, item)));
                    itemBuilder.CloseComponent();
                }));
                page.CloseComponent();
                page.CloseElement();
                page.CloseElement();
                page.CloseElement();
                page.AddMarkupContent(129, "\n        ");

                page.OpenElement(130, "div");
                page.AddAttribute(131, "class", "b-pl-page__footer");
                page.AddAttribute(132, CssScope);
                page.OpenElement(133, "div");
                page.AddAttribute(134, "class", "m-prompt");
                page.AddAttribute(135, CssScope);
                page.AddMarkupContent(136, "<label class=\"m-prompt__label\" b-i6la4h89wz>查看详情</label>\n                ");
                page.OpenElement(137, "button");
                page.AddAttribute(138, "class", "m-prompt__action-btn");
                page.AddAttribute(139, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GotoShopCart));
                page.AddAttribute(140, CssScope);
                page.AddMarkupContent(141, "<span b-i6la4h89wz>已选商品</span>\n                    <i class=\"iconfont icon-double-arrow-right\" b-i6la4h89wz></i>");
                page.CloseElement();
                page.CloseElement();
                page.AddMarkupContent(142, "\n            ");

                page.OpenElement(143, "div");
                page.AddAttribute(144, "class", "m-total-bar b-pl-page__total-bar");
                page.AddAttribute(145, CssScope);
                page.OpenElement(146, "div");
                page.AddAttribute(147, "class", "m-total-bar__total");
                page.AddAttribute(148, CssScope);
                page.AddMarkupContent(149, "<span class=\"m-total-bar__text\" b-i6la4h89wz>已选件数</span>\n                    ");
                page.OpenElement(150, "span");
                page.AddAttribute(151, "class", "m-total-bar__count");
                page.AddAttribute(152, CssScope);
                // Counts selected entries, not units. For example, entries with quantity 3 and
                // gift 1, and quantity 2.5 and gift 0, show 2 here and 6.5 in the quantity total
                // below, because gift units are added to the sold quantity.
                page.AddContent(153, SelectedItems.Count());
                page.CloseElement();
                page.AddMarkupContent(154, "\n                    ");
                page.AddMarkupContent(155, "<span class=\"m-total-bar__text\" b-i6la4h89wz>，数量</span>\n                    ");
                page.OpenElement(156, "span");
                page.AddAttribute(157, "class", "m-total-bar__count");
                page.AddAttribute(158, CssScope);
                page.AddContent(159, SelectedItems.Sum(o => o.quantity + o.giftQuantity));
                page.CloseElement();
                page.CloseElement();
                // The confirm button is omitted until the base class reports a successful load, so
                // OnEnter cannot be triggered against data that has not been loaded.
                if (IsLoadSuccess)
                {
                    page.OpenElement(160, "button");
                    page.AddAttribute(161, "class", "m-total-bar__btn m-total-bar__btn--primary");
                    page.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
                    page.AddAttribute(163, CssScope);
                    page.AddMarkupContent(164, "选好了");
                    page.CloseElement();
                }
                page.CloseElement();
                page.CloseElement();
                page.AddMarkupContent(165, "\n        ");

                page.OpenComponent<SortOptionPartOverlayComp>(166);
                page.AddComponentParameter(167, "Items", BusinessDefData.TicketProductSortOptions);
                // Sort runs on submit. By then the two Changed callbacks have already written
                // sortName and sortType into RequestData, so the request it issues uses the chosen
                // order.
                page.AddComponentParameter(168, "OnSubmit", EventCallback.Factory.Create(this, Sort));
                page.AddComponentParameter(169, "Class", "m-mud-overlay-content--full");
                page.AddComponentParameter(170, "Style", "top: 5.5rem;");
                page.AddComponentParameter(171, "SortName", RequestData.sortName);
                page.AddComponentParameter(172, "SortNameChanged", EventCallback.Factory.Create<string>(this, value => RequestData.sortName = value));
                page.AddComponentParameter(173, "SortType", RequestData.sortType);
                page.AddComponentParameter(174, "SortTypeChanged", EventCallback.Factory.Create<string>(this, value => RequestData.sortType = value));
                // The captured instance is stored on the base-class property, so code outside this
                // render pass can reach the sort panel after the first render. The property is
                // still unset before that render.
                page.AddComponentReferenceCapture(175, value => RefSortOptionPartOverlayComp = (SortOptionPartOverlayComp)value);
                page.CloseComponent();
                page.CloseElement();
                page.AddMarkupContent(176, "\n    ");

                page.OpenComponent<FloatingBallComp>(177);
                page.AddComponentParameter(178, "ScanValueChanged", EventCallback.Factory.Create<string>(this, ScanValueChanged));
                page.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders one product row: a thumbnail with stock, then name, code, spec, an optional
        /// price and the gift and quantity controls. It writes into the row builder supplied by
        /// ListItemTemplate, using sequence numbers 65–128.
        /// </summary>
        private void BuildProductItem(RenderTreeBuilder row, WholesaleTicketProductVModel item)
        {
            row.OpenElement(65, "div");
            row.AddAttribute(66, "class", "b-product-item__thumb");
            row.AddAttribute(67, CssScope);
            row.OpenElement(68, "div");
            row.AddAttribute(69, "class", "b-product-item__image");
            row.AddAttribute(70, CssScope);
            row.OpenComponent<ImgComp>(71);
            // When storageAddress cannot be shown, ImgComp is given the empty-product image path
            // as its fallback.
            row.AddComponentParameter(72, "ImgUrl", item.storageAddress);
            row.AddComponentParameter(73, "ImgDefUrl", "/images/empty/product_image_empty.png");
            row.AddComponentParameter(74, "Alt", item.productName);
            row.CloseComponent();
            row.CloseElement();
            row.AddMarkupContent(75, "\n                                    ");
            row.OpenElement(76, "div");
            row.AddAttribute(77, "class", "b-product-item__stock");
            row.AddAttribute(78, CssScope);
            row.AddMarkupContent(79, "\n                                        库存 ");
            // Stock is printed as the raw warehouseStock value with no formatting.
            row.AddContent(80, item.warehouseStock);
            row.CloseElement();
            row.CloseElement();
            row.AddMarkupContent(81, "\n                                ");

            row.OpenElement(82, "div");
            row.AddAttribute(83, "class", "b-product-item__content");
            row.AddAttribute(84, CssScope);
            row.OpenElement(85, "div");
            row.AddAttribute(86, "class", "b-product-item__name");
            row.AddAttribute(87, CssScope);
            row.AddContent(88, item.productName);
            row.CloseElement();
            row.AddMarkupContent(89, "\n                                    ");
            row.OpenElement(90, "div");
            row.AddAttribute(91, "class", "b-product-item__barcode");
            row.AddAttribute(92, CssScope);
            row.AddContent(93, item.productNo);
            row.CloseElement();
            row.AddMarkupContent(94, "\n                                    ");
            row.OpenElement(95, "div");
            row.AddAttribute(96, "class", "b-product-item__spec-field");
            row.AddAttribute(97, CssScope);
            row.AddMarkupContent(98, "<label b-i6la4h89wz>规格&nbsp;</label>\n                                        ");
            row.OpenElement(99, "span");
            row.AddAttribute(100, CssScope);
            row.AddContent(101, item.specName);
            row.CloseElement();
            row.CloseElement();
            // The price block is left out entirely, not blanked, when the user may not view
            // wholesale prices. Layout classes must therefore not depend on its presence.
            if (CanViewPrice(PriceType.WholesalePrice))
            {
                row.OpenElement(102, "div");
                row.AddAttribute(103, "class", "b-product-item__price");
                row.AddAttribute(104, CssScope);
                row.AddContent(105, item.price);
                row.CloseElement();
            }
            row.OpenElement(106, "div");
            row.AddAttribute(107, "class", "d-flex align-center mt-auto");
            row.AddAttribute(108, CssScope);
            row.OpenElement(109, "div");
            row.AddAttribute(110, "class", "b-product-item__gift-field");
            row.AddAttribute(111, CssScope);
            row.AddMarkupContent(112, "<label b-i6la4h89wz>赠送</label>\n                                            ");
            row.OpenElement(113, "span");
            row.AddAttribute(114, CssScope);
            // The gift quantity is display-only here; it can be changed only through the quantity
            // popup.
            row.AddContent(115, item.giftQuantity);
            row.CloseElement();
            row.CloseElement();
            row.AddMarkupContent(116, "\n                                        ");
            row.OpenComponent<StepperComp>(117);
            row.AddComponentParameter(118, "Class", "b-product-item__stepper");
            // Decimal4 with a minimum of 0 lets fractional quantities through but not negative
            // ones.
            row.AddComponentParameter(119, "Format", NumberInputFormat.Decimal4);
            row.AddComponentParameter(120, "Min", (decimal?)0m);
            // When the setting forbids changing sell quantities, the stepper is disabled, and the
            // row tap into the popup remains the only path.
            row.AddComponentParameter(121, "Disabled", !Setting.CanModifySellQuantity);
            row.AddComponentParameter(122, "Value", item.quantity);
            row.AddComponentParameter(123, "ValueChanged", EventCallback.Factory.Create<decimal>(this, async value =>
            {
                // The new value is written onto the row before InputQuantity runs, so the
                // base-class handler sees the stepper's number on the same object the list
                // displays.
                item.quantity = value;
                await InputQuantity(item);
            }));
            row.CloseComponent();
            row.AddMarkupContent(124, "\n                                        ");
            row.OpenElement(125, "div");
            row.AddAttribute(126, "class", "b-product-item__unit");
            row.AddAttribute(127, CssScope);
            row.AddContent(128, item.unitName);
            row.CloseElement();
            row.CloseElement();
            row.CloseElement();
        }
    }
}
