/*
 * Renders a purchase-receipt product picker: a searchable, paged product list grouped by category
 * tabs, where each row's receive quantity can be edited with an inline stepper or through a popup.
 * Selections live in SelectedItems, keyed by specId, and the shown rows in Result.list carry
 * copies of price, quantities and dates. Both the stepper and the popup go through InputQuantity,
 * which validates an entry and writes both stores. After the cart overlay closes,
 * RefreshProductSelectInfo re-syncs rows from SelectedItems. The footer totals the selection,
 * opens the cart, and opens the confirmation overlay once loading has succeeded.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt;

/// <summary>
/// Product list for purchase receipts; the paging, tabs, search, sort and selection state it uses
/// come from the generic base page.
/// </summary>
public class PurchaseReceiptProductListOverlayPage : BasePurchaseProductListOverlayPage<PurchaseReceiptVModel>
{
    /// <summary>
    /// Added as a value-less attribute to every element built here so scoped style rules match; the
    /// literal markup strings below repeat it inline, so a change must be made in both places.
    /// </summary>
    private const string CssScope = "b-ofki7you2w";

    /// <summary>
    /// Copies each visible row's entry values from its SelectedItems entry, or resets the row when
    /// it is not selected. Price and dates are removed rather than zeroed, so an unselected row
    /// carries no stale value.
    /// </summary>
    protected override void RefreshProductSelectInfo()
    {
        foreach (var item in Result.list)
        {
            // specId is the only link between a row and its selection entry; every lookup in this
            // class uses it.
            var specId = item.GetValueOrDefault("specId").ToLong();
            var selectedItem = SelectedItems.GetValueOrDefault(specId);
            if (selectedItem != null)
            {
                item["price"] = selectedItem.GetValueOrDefault("price");
                item["receiveQuantity"] = selectedItem.GetValueOrDefault("receiveQuantity");
                item["giftReceiveQuantity"] = selectedItem.GetValueOrDefault("giftReceiveQuantity");
                item["qty"] = selectedItem.GetValueOrDefault("qty");
                item["productionDate"] = selectedItem.GetValueOrDefault("productionDate");
                item["expiryTime"] = selectedItem.GetValueOrDefault("expiryTime");
            }
            else
            {
                // Quantities are reset to 0 instead of removed because the stepper and the gift
                // label read them as numbers.
                item.Remove("price");
                item.Remove("productionDate");
                item.Remove("expiryTime");
                item["receiveQuantity"] = 0;
                item["giftReceiveQuantity"] = 0;
                item["qty"] = 0;
            }
        }
    }

    /// <summary>
    /// The popup gets a deep clone of the row, so its edits do not touch the shown row until
    /// submit. The submit callback maps the clone back to a live row and hands the popup the
    /// boolean result of InputQuantity.
    /// </summary>
    protected override async Task ShowProductQuantityPopup(Dictionary<string, object> item)
    {
        await OverlayCompService.ShowPopupAsync<PurchaseReceiptProductQuantityPopup>(new Dictionary<string, object>() { { "Current", item.DeepCloneByEmit() }, { "Setting", Setting }, { "OnSubmit", new Func<Dictionary<string, object>, decimal, decimal, decimal, DateTime, Task<bool>>(async (item, purPrice, quantity, giftQuantity, productionDate) =>
        {
            // Because the popup holds a clone, the live row must be found again by specId; if the
            // list was reloaded while the popup was open, the row may be gone.
            var realItem = Result.list.FirstOrDefault(o => o.GetValueOrDefault("specId").ToLong() == item.GetValueOrDefault("specId").ToLong());
            if (realItem == null)
            {
                await ShowError("找不到商品记录");
                return false;
            }

            return await InputQuantity(realItem, purPrice, quantity, giftQuantity, productionDate);
        }) } });
    }

    /// <summary>
    /// Checks the price rules first and only then writes, so a rejected entry leaves both the row
    /// and SelectedItems untouched. It returns false on rejection and true otherwise, including
    /// when nothing changed.
    /// </summary>
    private async Task<bool> InputQuantity(Dictionary<string, object> item, decimal purPrice, decimal quantity, decimal giftQuantity, DateTime productionDate)
    {
        // A zero price is rejected only when quantity is positive. For example, price 0 with
        // quantity 5 fails, while price 0 with quantity 0 passes through and clears the entry.
        if (Setting.purPriceIsZero == "0" && purPrice == 0 && quantity > 0)
        {
            await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]进价不能为0");
            // Re-renders after an error so the stepper is rebuilt from the row's receiveQuantity,
            // which was not written and still holds the old value.
            StateHasChanged();
            return false;
        }

        // With this setting on, a price above the row's basePurPrice is rejected. For example,
        // base 10 and price 12 with quantity 3 fails, and price 10 passes.
        if (Setting.purchasePriceTip == "1" && purPrice > item.GetValueOrDefault("basePurPrice").ToDecimal() && quantity > 0)
        {
            await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]采购进价不能大于商品档案进价");
            StateHasChanged();
            return false;
        }

        // purchaseSpec is passed to Divide4Fix together with the receive quantity to derive qty;
        // the same call is used in both branches below.
        var purchaseSpec = item.GetValueOrDefault("purchaseSpec").ToDecimal();
        var specId = item.GetValueOrDefault("specId").ToLong();
        var selectedItem = SelectedItems.GetValueOrDefault(specId);
        // Splits on whether the spec is already selected: an existing entry is updated or removed,
        // and a missing one is added only for a positive total.
        if (selectedItem != null)
        {
            // The test uses the sum, so a gift-only entry (quantity 0, gift 2) still counts as a
            // selection and keeps its price and dates.
            if (quantity + giftQuantity > 0)
            {
                var validDays = item.GetValueOrDefault("validDays").ToDecimal();
                if (validDays > 0)
                {
                    selectedItem["productionDate"] = productionDate;
                    // The cast truncates fractional days. For example, validDays 30.5 with
                    // production date day D gives expiry D+30.
                    selectedItem["expiryTime"] = productionDate.AddDays((int)validDays);
                }
                else
                {
                    // Products without positive validDays get Consts.NullDate for both dates, not
                    // the production date the caller passed.
                    selectedItem["productionDate"] = Consts.NullDate;
                    selectedItem["expiryTime"] = Consts.NullDate;
                }

                selectedItem["receiveQuantity"] = quantity;
                selectedItem["qty"] = Divide4Fix(quantity, purchaseSpec, 1);
                selectedItem["giftReceiveQuantity"] = giftQuantity;
                selectedItem["price"] = purPrice;

                // The selection entry may be a different dictionary from the shown row, so the row
                // is written too. When both are the same object, these writes only repeat the
                // values.
                item["receiveQuantity"] = quantity;
                item["qty"] = selectedItem["qty"];
                item["giftReceiveQuantity"] = giftQuantity;
                item["price"] = purPrice;
                item["productionDate"] = selectedItem["productionDate"];
                item["expiryTime"] = selectedItem["expiryTime"];
            }
            else
            {
                // A total of zero deselects the spec: the row is reset the same way
                // RefreshProductSelectInfo resets unselected rows, and the entry is dropped.
                item["receiveQuantity"] = 0;
                item["qty"] = 0;
                item["giftReceiveQuantity"] = 0;
                item.Remove("price");
                item.Remove("productionDate");
                item.Remove("expiryTime");

                SelectedItems.Remove(specId);
            }
        }
        else
        {
            // Nothing is selected yet, so a zero total here changes nothing and the row keeps its
            // previous values.
            if (quantity + giftQuantity > 0)
            {
                item["receiveQuantity"] = quantity;
                item["qty"] = Divide4Fix(quantity, purchaseSpec, 1);
                item["giftReceiveQuantity"] = giftQuantity;
                item["price"] = purPrice;
                var validDays = item.GetValueOrDefault("validDays").ToDecimal();
                if (validDays > 0)
                {
                    item["productionDate"] = productionDate;
                    item["expiryTime"] = productionDate.AddDays((int)validDays);
                }
                else
                {
                    item["productionDate"] = Consts.NullDate;
                    item["expiryTime"] = Consts.NullDate;
                }

                // Stores the row dictionary itself, so while this row object is shown, later
                // writes to it are visible through SelectedItems.
                SelectedItems[specId] = item;
            }
        }


        // Re-renders so the footer count and quantity sum reflect the change.
        StateHasChanged();

        return true;
    }

    /// <summary>
    /// Shares the same SelectedItems instance with the cart page, which may change it. After the
    /// page closes, rows are re-synced so the list matches the edited selection.
    /// </summary>
    private async Task GotoShopCart()
    {
        await OverlayCompService.ShowPageAsync<PurchaseReceiptProductShopCartOverlayPage, bool>(new Dictionary<string, object>()
        {
            {"Ticket",Ticket},
            {"Setting",Setting},
            {"SelectedItems",SelectedItems}
        });

        RefreshProductSelectInfo();
    }
    
    /// <summary>
    /// Hands Ticket and the current SelectedItems to the confirmation overlay; no validation
    /// happens here.
    /// </summary>
    protected override async Task OnEnter()
    {
        await OverlayCompService.ShowPageAsync<PurchaseReceiptProductListConfirmOverlayPage>(new Dictionary<string, object>()
        {
            { nameof(Ticket),Ticket},
            { nameof(SelectedItems),SelectedItems}
        });
    }

    /// <summary>
    /// Wraps the page in the overlay layout. Sequence numbers are fixed per source position for
    /// render diffing: the page uses 2–61 and 129–178, the item template uses 62–64, and product
    /// items use 65–128, so any new number must stay unique and stable.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildPageContent);
        builder.CloseComponent();
    }

    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "b-pl-page");
        builder.AddAttribute(4, CssScope);

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "b-pl-page__header");
        builder.AddAttribute(7, CssScope);
        builder.OpenComponent<NavBarComp>(8);
        builder.AddComponentParameter(9, "Title", "采购入库商品");
        // Back navigation reuses OnEsc, so it behaves the same as the page's escape action.
        builder.AddComponentParameter(10, "OnGoBack", new Func<Task>(() => OnEsc()));
        builder.AddAttribute(11, "NavBarRight", (RenderFragment)(navBuilder =>
        {
            navBuilder.OpenElement(12, "button");
            navBuilder.AddAttribute(13, "class", "m-sort-btn");
            // The sort button only toggles the sort overlay; sorting itself happens when that
            // overlay submits.
            navBuilder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleSortOption));
            navBuilder.AddAttribute(15, CssScope);
            navBuilder.AddMarkupContent(16, "<span class=\"m-sort-btn__text\" b-ofki7you2w>排序</span>\n                        <i class=\"m-sort-btn__icon iconfont icon-triangle-down\" b-ofki7you2w></i>");
            navBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(17, "\n        ");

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
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "m-sidebar__nav");
        builder.AddAttribute(34, CssScope);
        builder.OpenElement(35, "ul");
        builder.AddAttribute(36, "class", "m-sidebar__nav-list");
        builder.AddAttribute(37, CssScope);
        // One list item per tab, each reusing sequence numbers 38–42 inside the loop. A tab is
        // marked active when its Value equals CurTab's, so with no CurTab none is active.
        foreach (var tab in Tabs)
        {
            builder.OpenElement(38, "li");
            builder.AddAttribute(39, "class", "m-sidebar__nav-item " + (tab.Value == CurTab?.Value ? "m-sidebar__nav-item--active" : string.Empty));
            // Each iteration has its own foreach variable, so every click handler switches to its
            // own tab.
            builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TabChange(tab)));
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
        // The subcategory overlay appears only when the current tab has children, and it is bound
        // to the selected child.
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

        // The paged product list: reaching a new page calls Paging, and tapping a row opens the
        // quantity popup through OnChangedItem.
        builder.OpenComponent<ListPagingComp<Dictionary<string, object>>>(54);
        builder.AddComponentParameter(55, "Class", "flex-1 overflow-y-auto");
        builder.AddComponentParameter(56, "ListClass", "b-pl-page__product-list");
        builder.AddComponentParameter(57, "ItemClass", "b-product-item");
        builder.AddComponentParameter(58, "PageData", Result);
        builder.AddComponentParameter(59, "OnPaging", new Func<int, Task>(Paging));
        builder.AddComponentParameter(60, "OnChangedItem", new Func<Dictionary<string, object>, Task>(item => ShowProductQuantityPopup(item)));
        builder.AddAttribute(61, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder =>
        {
            itemBuilder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(62);
            itemBuilder.AddComponentParameter(63, "Item", item);
            itemBuilder.AddAttribute(64, "ChildContent", (RenderFragment)(contentBuilder => BuildProductItem(contentBuilder, item)));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(129, "\n        ");

        builder.OpenElement(130, "div");
        builder.AddAttribute(131, "class", "b-pl-page__footer");
        builder.AddAttribute(132, CssScope);
        builder.OpenElement(133, "div");
        builder.AddAttribute(134, "class", "m-prompt");
        builder.AddAttribute(135, CssScope);
        builder.AddMarkupContent(136, "<label class=\"m-prompt__label\" b-ofki7you2w>查看详情</label>\n                ");
        builder.OpenElement(137, "button");
        builder.AddAttribute(138, "class", "m-prompt__action-btn");
        builder.AddAttribute(139, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GotoShopCart));
        builder.AddAttribute(140, CssScope);
        builder.AddMarkupContent(141, "<span b-ofki7you2w>已选商品</span>\n                    <i class=\"iconfont icon-double-arrow-right\" b-ofki7you2w></i>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(142, "\n            ");

        builder.OpenElement(143, "div");
        builder.AddAttribute(144, "class", "m-total-bar b-pl-page__total-bar");
        builder.AddAttribute(145, CssScope);
        builder.OpenElement(146, "div");
        builder.AddAttribute(147, "class", "m-total-bar__total");
        builder.AddAttribute(148, CssScope);
        builder.AddMarkupContent(149, "<span class=\"m-total-bar__text\" b-ofki7you2w>已选件数</span>\n                    ");
        builder.OpenElement(150, "span");
        builder.AddAttribute(151, "class", "m-total-bar__count");
        builder.AddAttribute(152, CssScope);
        // Counts distinct selected specs, not units.
        builder.AddContent(153, SelectedItems.Count());
        builder.CloseElement();
        builder.AddMarkupContent(154, "\n                    ");
        builder.AddMarkupContent(155, "<span class=\"m-total-bar__text\" b-ofki7you2w>，数量</span>\n                    ");
        builder.OpenElement(156, "span");
        builder.AddAttribute(157, "class", "m-total-bar__count");
        builder.AddAttribute(158, CssScope);
        // Adds receive and gift quantities over all selections. For example, entries (3 received,
        // 1 gift) and (2 received, 0 gift) show 6.
        builder.AddContent(159, SelectedItems.Values.Sum(o => o.GetValueOrDefault("receiveQuantity").ToDecimal() + o.GetValueOrDefault("giftReceiveQuantity").ToDecimal()));
        builder.CloseElement();
        builder.CloseElement();
        // The confirm button is rendered only after a successful load, so OnEnter cannot run on an
        // empty or failed list.
        if (IsLoadSuccess)
        {
            builder.OpenElement(160, "button");
            builder.AddAttribute(161, "class", "m-total-bar__btn m-total-bar__btn--primary");
            builder.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddAttribute(163, CssScope);
            builder.AddMarkupContent(164, "选好了");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(165, "\n        ");

        // The sort overlay binds sortName and sortType two-way into RequestData and calls Sort on
        // submit. Its instance is captured into RefSortOptionPartOverlayComp.
        builder.OpenComponent<SortOptionPartOverlayComp>(166);
        builder.AddComponentParameter(167, "Items", BusinessDefData.TicketProductSortOptions);
        builder.AddComponentParameter(168, "OnSubmit", EventCallback.Factory.Create(this, Sort));
        builder.AddComponentParameter(169, "Class", "m-mud-overlay-content--full");
        builder.AddComponentParameter(170, "Style", "top: 5.5rem;");
        builder.AddComponentParameter(171, "SortName", RequestData.sortName);
        builder.AddComponentParameter(172, "SortNameChanged", EventCallback.Factory.Create<string>(this, value => RequestData.sortName = value));
        builder.AddComponentParameter(173, "SortType", RequestData.sortType);
        builder.AddComponentParameter(174, "SortTypeChanged", EventCallback.Factory.Create<string>(this, value => RequestData.sortType = value));
        builder.AddComponentReferenceCapture(175, value => RefSortOptionPartOverlayComp = (SortOptionPartOverlayComp)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(176, "\n    ");

        // Scans from the floating ball go to the same handler as the search bar's scan button.
        builder.OpenComponent<FloatingBallComp>(177);
        builder.AddComponentParameter(178, "ScanValueChanged", EventCallback.Factory.Create<string>(this, ScanValueChanged));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds one product card from the row dictionary; missing keys render through the same
    /// conversion helpers used elsewhere.
    /// </summary>
    private void BuildProductItem(RenderTreeBuilder builder, Dictionary<string, object> item)
    {
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "b-product-item__thumb");
        builder.AddAttribute(67, CssScope);
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "b-product-item__image");
        builder.AddAttribute(70, CssScope);
        builder.OpenComponent<ImgComp>(71);
        builder.AddComponentParameter(72, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
        builder.AddComponentParameter(73, "ImgDefUrl", "/images/empty/product_image_empty.png");
        builder.AddComponentParameter(74, "Alt", item.GetValueOrDefault("productName").ToStr());
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(75, "\n                                ");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "b-product-item__stock");
        builder.AddAttribute(78, CssScope);
        builder.AddMarkupContent(79, "\n                                    库存 ");
        builder.AddContent(80, item.GetValueOrDefault("warehouseStock").ToDecimal());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(81, "\n                            ");

        builder.OpenElement(82, "div");
        builder.AddAttribute(83, "class", "b-product-item__content");
        builder.AddAttribute(84, CssScope);
        builder.OpenElement(85, "div");
        builder.AddAttribute(86, "class", "b-product-item__name");
        builder.AddAttribute(87, CssScope);
        builder.AddContent(88, item.GetValueOrDefault("productName"));
        builder.CloseElement();
        builder.AddMarkupContent(89, "\n                                ");
        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "b-product-item__barcode");
        builder.AddAttribute(92, CssScope);
        builder.AddContent(93, item.GetValueOrDefault("productNo"));
        builder.CloseElement();
        builder.AddMarkupContent(94, "\n                                ");
        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "b-product-item__spec-field");
        builder.AddAttribute(97, CssScope);
        builder.AddMarkupContent(98, "<label b-ofki7you2w>规格&nbsp;</label>\n                                    ");
        builder.OpenElement(99, "span");
        builder.AddAttribute(100, CssScope);
        builder.AddContent(101, item.GetValueOrDefault("specName"));
        builder.CloseElement();
        builder.CloseElement();
        // The purchase price line appears only when the user may view purchase prices; the stepper
        // still passes GetPurPrice to validation either way.
        if (CanViewPrice(PriceType.PurPrice))
        {
            builder.OpenElement(102, "div");
            builder.AddAttribute(103, "class", "b-product-item__price");
            builder.AddAttribute(104, CssScope);
            builder.AddContent(105, GetPurPrice(item));
            builder.CloseElement();
        }
        builder.OpenElement(106, "div");
        builder.AddAttribute(107, "class", "d-flex align-center mt-auto");
        builder.AddAttribute(108, CssScope);
        builder.OpenElement(109, "div");
        builder.AddAttribute(110, "class", "b-product-item__gift-field");
        builder.AddAttribute(111, CssScope);
        builder.AddMarkupContent(112, "<label b-ofki7you2w>赠送</label>\n                                        ");
        builder.OpenElement(113, "span");
        builder.AddAttribute(114, CssScope);
        // The gift quantity is shown read-only here and can only be changed through the popup.
        builder.AddContent(115, item.GetValueOrDefault("giftReceiveQuantity").ToDecimal().Retain4Fix());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(116, "\n                                    ");
        builder.OpenComponent<StepperComp>(117);
        builder.AddComponentParameter(118, "Class", "b-product-item__stepper");
        builder.AddComponentParameter(119, "Format", NumberInputFormat.Decimal4);
        builder.AddComponentParameter(120, "Min", (decimal?)0m);
        // When the setting forbids changing receipt quantity, the stepper is disabled and only the
        // popup path remains.
        builder.AddComponentParameter(121, "Disabled", !Setting.CanModifyReceiptQuantity);
        builder.AddComponentParameter(122, "Value", item.GetValueOrDefault("receiveQuantity").ToDecimal());
        // Only the receive quantity changes here: price, gift and production date are taken from
        // the row's current values. If validation fails, the row keeps its old quantity and the
        // re-render restores the stepper.
        builder.AddComponentParameter(123, "OnValueChanged", new Func<decimal, Task>(async val =>
        {
            await InputQuantity(item, GetPurPrice(item), val, item.GetValueOrDefault("giftReceiveQuantity").ToDecimal(), GetProductionDate(item));
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(124, "\n                                    ");
        builder.OpenElement(125, "div");
        builder.AddAttribute(126, "class", "b-product-item__unit");
        builder.AddAttribute(127, CssScope);
        builder.AddContent(128, item.GetValueOrDefault("unitName"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
