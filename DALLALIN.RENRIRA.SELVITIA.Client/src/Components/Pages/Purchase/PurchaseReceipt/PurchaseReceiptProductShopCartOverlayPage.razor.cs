/*
 * Shows the purchase-receipt cart as an overlay page where the user reviews, searches, edits,
 * deletes and confirms the selected product lines. SelectedItems, keyed by specId, holds the live
 * line dictionaries. SelectedItemsForShow holds references to those same dictionaries, so a change
 * to a line's fields shows in both. Edits from the row stepper and from the quantity popup both go
 * through InputQuantity, which checks the price rules, then writes quantities and dates or removes
 * the line. The render methods build the markup by hand from the current state. The footer totals
 * are always taken from SelectedItems, so a search filter does not change them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt
{
    /// <summary>
    /// Overlay page over the cart's line dictionaries. Every row field is read by string key, so a
    /// key renamed elsewhere shows up here as an empty or zero value, not as a compile error.
    /// </summary>
    public class PurchaseReceiptProductShopCartOverlayPage : BaseOverlayComp
    {
        /// <summary>
        /// Bare attribute placed on every element and inline tag so that the page's scoped CSS
        /// rules match; it must stay the same on all of them.
        /// </summary>
        private const string ScopeId = "b-lvewy5a8hf";

        [Parameter]
        [EditorRequired]
        public PurchaseReceiptVModel Ticket { get; set; }

        [Parameter]
        [EditorRequired]
        public PurchaseSettingVModel Setting { get; set; }

        /// <summary>
        /// Lines keyed by specId. The dictionary is a reference type, so removals and field writes
        /// made here change the caller's object, and the same object is passed on to the confirm
        /// page.
        /// </summary>
        [Parameter]
        public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = new();

        /// <summary>
        /// The currently displayed subset. It must hold the same instances as SelectedItems,
        /// because DeleteItem removes rows by reference and InputQuantity's writes must show in the
        /// list.
        /// </summary>
        public List<Dictionary<string, object>> SelectedItemsForShow { get; set; } = new();

        /// <summary>
        /// Copies the line references into the displayed list once. Lines added to SelectedItems
        /// later do not appear until Search rebuilds the list.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            SelectedItemsForShow.AddRange(SelectedItems.Values);

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Empties both collections through the base Invoke helper, passing a prompt that asks to
        /// confirm clearing all products. Because the caller's dictionary is shared, this also
        /// empties it for the caller.
        /// </summary>
        private async Task Clear()
        {
            await Invoke(() =>
            {
                SelectedItems.Clear();
                SelectedItemsForShow.Clear();

                StateHasChanged();
                return Task.CompletedTask;
            }, null, "是否确认清空全部商品？");
        }

        /// <summary>
        /// With an empty keyword, refills the existing list from all lines. Otherwise it replaces
        /// the list with the lines whose productNo, subNo or productName contains the keyword.
        /// string.Contains is ordinal and case-sensitive; for example, "ab" matches "xabc" but not
        /// "XABC".
        /// </summary>
        private Task Search(string keyword)
        {
            if (StringExtend.IsNullOrEmpty(keyword))
            {
                SelectedItemsForShow.Clear();
                SelectedItemsForShow.AddRange(SelectedItems.Values);
            }
            else
            {
                // Assigns a new list object, so later Clear and Remove calls act on this filtered
                // list, not on the earlier one.
                SelectedItemsForShow = SelectedItems.Values.Where(o =>
                    ObjectExtend.ToStr(o.GetValueOrDefault("productNo")).Contains(keyword) ||
                    ObjectExtend.ToStr(o.GetValueOrDefault("subNo")).Contains(keyword) ||
                    ObjectExtend.ToStr(o.GetValueOrDefault("productName")).Contains(keyword)
                ).ToList();
            }

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The indexer item["specId"] throws KeyNotFoundException if the key is absent. An item
        /// whose specId is no longer in SelectedItems is silently ignored.
        /// </summary>
        private async Task DeleteItem(Dictionary<string, object> item)
        {
            long specId = ObjectExtend.ToLong(item["specId"]);
            var cur = SelectedItems.GetValueOrDefault(specId);
            if (cur != null)
            {
                await Invoke(() =>
                {
                    // Removes the stored instance cur rather than item. Dictionary equality is by
                    // reference, so this removes the row only because the list holds the same
                    // objects.
                    SelectedItemsForShow.Remove(cur);
                    SelectedItems.Remove(specId);

                    StateHasChanged();
                    return Task.CompletedTask;
                }, null, ObjectExtend.ToStr(item.GetValueOrDefault("productName")) ?? "", "是否确认删除？");
            }
        }

        /// <summary>
        /// A "price" key, written by InputQuantity once the user has edited a line, wins over the
        /// default "newPurPrice". The value is passed through Retain4Fix in both cases.
        /// </summary>
        private decimal GetPurPrice(Dictionary<string, object> item)
        {
            return item.ContainsKey("price")
                ? ObjectExtend.ToDecimal(item.GetValueOrDefault("price")).Retain4Fix()
                : ObjectExtend.ToDecimal(item.GetValueOrDefault("newPurPrice")).Retain4Fix();
        }

        /// <summary>
        /// Falls back to today's date when the stored productionDate is missing, cannot be
        /// converted (ToDateTime is given Consts.NullDate as the default), or is on or before
        /// Consts.NullDate.
        /// </summary>
        private DateTime GetProductionDate(Dictionary<string, object> item)
        {
            var curDate = DateTime.Today;

            var defDate = ObjectExtend.ToDateTime(item.GetValueOrDefault("productionDate"), Consts.NullDate);
            if (defDate <= Consts.NullDate)
            {
                defDate = curDate;
            }

            return defDate;
        }

        /// <summary>
        /// Returns false when a price rule rejects the input, after showing an error, and leaves
        /// the line unchanged. Otherwise it returns true. A positive total updates the line, and a
        /// zero total takes the delete path. If specId is not in SelectedItems, nothing is written
        /// but the result is still true.
        /// </summary>
        private async Task<bool> InputQuantity(Dictionary<string, object> item, decimal purPrice, decimal quantity, decimal giftQuantity, DateTime productionDate)
        {
            // With purPriceIsZero set to "0", a zero price is rejected, but only when quantity is
            // positive. A zero price with only gift quantity passes.
            if (Setting.purPriceIsZero == "0" && purPrice == 0 && quantity > 0)
            {
                await ShowError($"商品[" + ObjectExtend.ToStr(item.GetValueOrDefault("productName")) + "]进价不能为0");
                StateHasChanged();
                return false;
            }

            // With purchasePriceTip set to "1", a price above basePurPrice is rejected when
            // quantity is positive. For example, 5.2 against a base of 5.0 fails, and 5.0 passes.
            if (Setting.purchasePriceTip == "1"
                && purPrice > ObjectExtend.ToDecimal(item.GetValueOrDefault("basePurPrice"))
                && quantity > 0)
            {
                await ShowError($"商品[" + ObjectExtend.ToStr(item.GetValueOrDefault("productName")) + "]采购进价不能大于商品档案进价");
                StateHasChanged();
                return false;
            }

            var purchaseSpec = ObjectExtend.ToDecimal(item.GetValueOrDefault("purchaseSpec"));
            var specId = ObjectExtend.ToLong(item.GetValueOrDefault("specId"));
            // Writes go to the stored instance looked up by specId, so they reach SelectedItems
            // even when item is a different object.
            var curItem = SelectedItems.GetValueOrDefault(specId);
            if (curItem != null)
            {
                // Gift quantity alone keeps a line. For example, a quantity of 0 with a gift of 2
                // gives 2 > 0, so the line is updated, not deleted.
                if (quantity + giftQuantity > 0)
                {
                    var validDays = ObjectExtend.ToDecimal(item.GetValueOrDefault("validDays"));
                    // Expiry is set only for products with a shelf life. validDays is truncated by
                    // the int cast, so 30.9 adds 30 days to productionDate. Without a shelf life,
                    // both dates are set to Consts.NullDate.
                    if (validDays > 0)
                    {
                        curItem["productionDate"] = productionDate;
                        curItem["expiryTime"] = productionDate.AddDays((int)validDays);
                    }
                    else
                    {
                        curItem["productionDate"] = Consts.NullDate;
                        curItem["expiryTime"] = Consts.NullDate;
                    }

                    curItem["receiveQuantity"] = quantity;
                    // Derives the value shown under the 箱数 label from the received quantity and
                    // the product's purchaseSpec, using Divide4Fix.
                    curItem["qty"] = Divide4Fix(quantity, purchaseSpec, 1);
                    curItem["giftReceiveQuantity"] = giftQuantity;
                    curItem["price"] = purPrice;

                    // Mirrors the stored values onto item. Both callers pass the stored instance,
                    // so this rewrites the same values; it matters only if item is a separate
                    // copy.
                    item["receiveQuantity"] = quantity;
                    item["qty"] = curItem["qty"];
                    item["giftReceiveQuantity"] = giftQuantity;
                    item["price"] = purPrice;
                    item["productionDate"] = curItem["productionDate"];
                    item["expiryTime"] = curItem["expiryTime"];
                }
                else
                {
                    // A total of zero (quantity and gift both 0) means deletion. The action,
                    // passed to Invoke with the product name and a delete-confirmation prompt,
                    // first clears item's quantity fields, then drops price and dates so
                    // GetPurPrice falls back to newPurPrice, then removes the line from both
                    // collections.
                    await Invoke(() =>
                    {
                        item["receiveQuantity"] = 0;
                        item["qty"] = 0;
                        item["giftReceiveQuantity"] = 0;
                        item.Remove("price");
                        item.Remove("productionDate");
                        item.Remove("expiryTime");

                        SelectedItems.Remove(specId);
                        // Removes by specId instead of by reference, so any displayed entry for
                        // this spec goes, whichever instance it is.
                        SelectedItemsForShow.RemoveAll(o => ObjectExtend.ToLong(o.GetValueOrDefault("specId")) == specId);

                        return Task.CompletedTask;
                    }, null, ObjectExtend.ToStr(item.GetValueOrDefault("productName")) ?? "", "是否确认删除？");
                }
            }

            // The re-render happens here, not inside the Invoke action, and runs on both the
            // update path and the delete path.
            StateHasChanged();
            return true;
        }

        /// <summary>
        /// Opens the confirm page with the ticket and the same SelectedItems reference, then
        /// re-renders after the call returns, so the rows and totals reflect whatever the shared
        /// dictionaries now hold.
        /// </summary>
        protected override async Task OnEnter()
        {
            await OverlayCompService.ShowPageAsync<PurchaseReceiptProductListConfirmOverlayPage>(new Dictionary<string, object>()
            {
                ["Ticket"] = Ticket,
                ["SelectedItems"] = SelectedItems
            }, false);

            StateHasChanged();
        }

        /// <summary>
        /// The popup gets a deep clone, so its edits do not touch the row until OnSubmit accepts
        /// them. The bool that OnSubmit returns comes straight from InputQuantity, or is false when
        /// the line is missing.
        /// </summary>
        private async Task ShowProductQuantityPopup(Dictionary<string, object> item)
        {
            await OverlayCompService.ShowPopupAsync<PurchaseReceiptProductQuantityPopup>(new Dictionary<string, object>()
            {
                ["Current"] = item.DeepCloneByEmit(),
                ["Setting"] = Setting,
                ["OnSubmit"] = new Func<Dictionary<string, object>, decimal, decimal, decimal, DateTime, Task<bool>>(async (Dictionary<string, object> data, decimal purPrice, decimal quantity, decimal giftQuantity, DateTime productionDate) =>
                {
                    // Looks up the live line again by the clone's specId, because the line may
                    // have been deleted or cleared while the popup was open.
                    var cur = SelectedItems.GetValueOrDefault(ObjectExtend.ToLong(data.GetValueOrDefault("specId")));
                    if (cur == null)
                    {
                        await ShowError("找不到商品记录");
                        return false;
                    }

                    return await InputQuantity(cur, purPrice, quantity, giftQuantity, productionDate);
                })
            });
        }

        /// <summary>
        /// Builds the page by hand. Sequence numbers are fixed literals that the renderer uses to
        /// diff between renders, so each one must stay unique and constant in source order. The
        /// helper methods continue the numbering (17 and 134 sit between their ranges) rather than
        /// restarting it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<OverlayPageLayoutComp>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(page =>
            {
                page.OpenElement(2, "div");
                page.AddAttribute(3, "class", "b-ps-page");
                page.AddAttribute(4, ScopeId);

                RenderHeader(page);
                page.AddMarkupContent(17, "\n");
                RenderContent(page);
                page.AddMarkupContent(134, "\n");
                RenderFooter(page);

                page.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Title bar with a back action that closes the overlay. The clear button is rendered only
        /// when Setting.CanModifyReceiptItem allows line edits.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "b-ps-page__header");
            builder.AddAttribute(7, ScopeId);

            builder.OpenComponent<NavBarComp>(8);
            builder.AddComponentParameter(9, "Title", "已选商品");
            builder.AddComponentParameter(10, "OnGoBack", new Func<Task>(async () => await Close()));
            builder.AddAttribute(11, "NavBarRight", (RenderFragment)(right =>
            {
                if (Setting.CanModifyReceiptItem)
                {
                    right.OpenElement(12, "button");
                    right.AddAttribute(13, "class", "b-ps-page__clear-btn");
                    right.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
                    right.AddAttribute(15, ScopeId);
                    right.AddMarkupContent(16, "清空");
                    right.CloseElement();
                }
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// The search box submits its text to Search. The list binds to SelectedItemsForShow and
        /// opens the quantity popup through OnChangedItem with the row's dictionary, which is the
        /// live instance.
        /// </summary>
        private void RenderContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "b-ps-page__content");
            builder.AddAttribute(20, ScopeId);

            builder.OpenComponent<SearchComp>(21);
            builder.AddComponentParameter(22, "Icon", TextInputIcon.Search);
            builder.AddComponentParameter(23, "Placeholder", "请输入商品名称、条码、助记码");
            builder.AddComponentParameter(24, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
            builder.AddComponentParameter(25, "ShowScan", true);
            builder.CloseComponent();

            builder.AddMarkupContent(26, "\n");

            builder.OpenComponent<ListComp<Dictionary<string, object>>>(27);
            builder.AddComponentParameter(28, "Class", "b-ps-page__product-list");
            builder.AddComponentParameter(29, "ItemClass", "b-product-item b-product-item--purchase-shopcart");
            builder.AddComponentParameter(30, "Data", SelectedItemsForShow);
            builder.AddComponentParameter(31, "OnChangedItem", new Func<Dictionary<string, object>, Task>(item => ShowProductQuantityPopup(item)));
            builder.AddAttribute(32, "ItemTemplate", new RenderFragment<Dictionary<string, object>>(RenderItem));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Returns a fragment per row. The list calls it with each entry, so the lambdas below
        /// capture that entry's dictionary.
        /// </summary>
        private RenderFragment RenderItem(Dictionary<string, object> item) => builder =>
        {
            builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(33);
            builder.AddComponentParameter(34, "Item", item);
            builder.AddAttribute(35, "ChildContent", (RenderFragment)(content =>
            {
                RenderItemThumb(content, item);
                content.AddMarkupContent(52, "\n");
                RenderItemContent(content, item);
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Image and stock column. The image falls back to the bundled empty-product picture when
        /// storageAddress is empty, and the stock number is warehouseStock converted by ToDecimal.
        /// </summary>
        private void RenderItemThumb(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "b-product-item__thumb");
            builder.AddAttribute(38, ScopeId);

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "b-product-item__image");
            builder.AddAttribute(41, ScopeId);
            builder.OpenComponent<ImgComp>(42);
            builder.AddComponentParameter(43, "ImgUrl", ObjectExtend.ToStr(item.GetValueOrDefault("storageAddress")));
            builder.AddComponentParameter(44, "ImgDefUrl", "/images/empty/product_image_empty.png");
            builder.AddComponentParameter(45, "Alt", ObjectExtend.ToStr(item.GetValueOrDefault("productName")));
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(46, "\n");

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "b-product-item__stock");
            builder.AddAttribute(49, ScopeId);
            builder.AddMarkupContent(50, "库存 ");
            builder.AddContent(51, ObjectExtend.ToDecimal(item.GetValueOrDefault("warehouseStock")));
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Row body: an optional remove button, name, barcode and spec, price and amount when
        /// purchase prices may be viewed, then the case count, gift count, stepper and unit.
        /// </summary>
        private void RenderItemContent(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "b-product-item__content");
            builder.AddAttribute(55, ScopeId);

            if (Setting.CanModifyReceiptItem)
            {
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "b-product-item__remove-btn");
                builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await DeleteItem(item)));
                // Stops the remove click from bubbling to enclosing elements such as the list
                // item, which has its own change handler.
                builder.AddEventStopPropagationAttribute(59, "onclick", true);
                builder.AddAttribute(60, ScopeId);
                builder.AddMarkupContent(61, $"<i class=\"iconfont icon-remove-solid\" {ScopeId}></i>");
                builder.CloseElement();
            }

            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "b-product-item__name");
            builder.AddAttribute(64, ScopeId);
            builder.AddContent(65, item.GetValueOrDefault("productName"));
            builder.CloseElement();

            builder.AddMarkupContent(66, "\n");

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "d-flex align-center");
            builder.AddAttribute(69, ScopeId);
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "b-product-item__barcode");
            builder.AddAttribute(72, ScopeId);
            builder.AddContent(73, item.GetValueOrDefault("productNo"));
            builder.CloseElement();
            builder.AddMarkupContent(74, "\n");
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "b-product-item__spec-field");
            builder.AddAttribute(77, ScopeId);
            builder.AddMarkupContent(78, $"<label {ScopeId}>规格:</label>\n");
            builder.OpenElement(79, "span");
            builder.AddAttribute(80, ScopeId);
            builder.AddContent(81, item.GetValueOrDefault("specName"));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(82, "\n");

            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "d-flex align-center mt-auto");
            builder.AddAttribute(85, ScopeId);
            // Price and amount are hidden entirely unless CanViewPrice allows purchase prices. The
            // footer amount uses the same check.
            if (CanViewPrice(PriceType.PurPrice))
            {
                builder.OpenElement(86, "div");
                builder.AddAttribute(87, "class", "b-product-item__price-field");
                builder.AddAttribute(88, ScopeId);
                builder.AddMarkupContent(89, $"<label {ScopeId}>进价</label>\n");
                builder.OpenElement(90, "span");
                builder.AddAttribute(91, ScopeId);
                builder.AddContent(92, GetPurPrice(item));
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(93, "\n");

                builder.OpenElement(94, "div");
                builder.AddAttribute(95, "class", "b-product-item__amount-field");
                builder.AddAttribute(96, ScopeId);
                builder.AddMarkupContent(97, $"<label {ScopeId}>金额</label>\n");
                builder.OpenElement(98, "span");
                builder.AddAttribute(99, ScopeId);
                // The amount is the effective price times receiveQuantity through Multiply2Fix.
                // Gift quantity is not counted, so a gift-only line shows price × 0.
                builder.AddContent(100, Multiply2Fix(new[] { GetPurPrice(item), ObjectExtend.ToDecimal(item.GetValueOrDefault("receiveQuantity")) }));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.AddMarkupContent(101, "\n");

            builder.OpenElement(102, "div");
            builder.AddAttribute(103, "class", "d-flex align-center");
            builder.AddAttribute(104, "style", "margin-top: 0.5rem");
            builder.AddAttribute(105, ScopeId);

            builder.OpenElement(106, "div");
            builder.AddAttribute(107, "class", "b-product-item__qty-field");
            builder.AddAttribute(108, ScopeId);
            builder.AddMarkupContent(109, $"<label {ScopeId}>箱数</label>\n");
            builder.OpenElement(110, "span");
            builder.AddAttribute(111, ScopeId);
            builder.AddContent(112, ObjectExtend.ToDecimal(item.GetValueOrDefault("qty")).Retain4Fix());
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(113, "\n");

            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "b-product-item__gift-field");
            builder.AddAttribute(116, ScopeId);
            builder.AddMarkupContent(117, $"<label {ScopeId}>赠送</label>\n");
            builder.OpenElement(118, "span");
            builder.AddAttribute(119, ScopeId);
            builder.AddContent(120, ObjectExtend.ToDecimal(item.GetValueOrDefault("giftReceiveQuantity")).Retain4Fix());
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(121, "\n");

            builder.OpenComponent<StepperComp>(122);
            builder.AddComponentParameter(123, "Class", "b-product-item__stepper");
            // Editing is disabled unless Setting.CanModifyReceiptQuantity. Min 0 keeps negative
            // values out of InputQuantity.
            builder.AddComponentParameter(124, "Disabled", !Setting.CanModifyReceiptQuantity);
            builder.AddComponentParameter(125, "Format", NumberInputFormat.Decimal4);
            builder.AddComponentParameter(126, "Min", (decimal?)0m);
            builder.AddComponentParameter(127, "Value", ObjectExtend.ToDecimal(item.GetValueOrDefault("receiveQuantity")));
            builder.AddComponentParameter(128, "OnValueChanged", new Func<decimal, Task>(async val =>
            {
                // Sends the new quantity with the line's current effective price, gift count and
                // production date (today if none). A value of 0 with no gift triggers the delete
                // path.
                await InputQuantity(item, GetPurPrice(item), val, ObjectExtend.ToDecimal(item.GetValueOrDefault("giftReceiveQuantity")), GetProductionDate(item));
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(129, "\n");

            builder.OpenElement(130, "div");
            builder.AddAttribute(131, "class", "b-product-item__unit");
            builder.AddAttribute(132, ScopeId);
            builder.AddContent(133, item.GetValueOrDefault("unitName"));
            builder.CloseElement();

            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Footer totals are computed from SelectedItems, not from the filtered list. The button
        /// opens the confirm page through OnEnter.
        /// </summary>
        private void RenderFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(135, "div");
            builder.AddAttribute(136, "class", "b-ps-page__footer");
            builder.AddAttribute(137, ScopeId);

            builder.OpenElement(138, "div");
            builder.AddAttribute(139, "class", "m-total-bar");
            builder.AddAttribute(140, ScopeId);

            builder.OpenElement(141, "div");
            builder.AddAttribute(142, "class", "m-total-bar__total");
            builder.AddAttribute(143, ScopeId);
            builder.AddMarkupContent(144, $"<span class=\"m-total-bar__text\" {ScopeId}>合计数量</span>\n");
            builder.OpenElement(145, "span");
            builder.AddAttribute(146, "class", "m-total-bar__count");
            builder.AddAttribute(147, ScopeId);
            // Total count adds received and gift quantities over all lines. For example, lines of
            // 10+2 and 5+0 give 17.
            builder.AddContent(148, SelectedItems.Values.Sum(o =>
                ObjectExtend.ToDecimal(o.GetValueOrDefault("receiveQuantity")) +
                ObjectExtend.ToDecimal(o.GetValueOrDefault("giftReceiveQuantity"))).Retain4Fix());
            builder.CloseElement();
            if (CanViewPrice(PriceType.PurPrice))
            {
                builder.AddMarkupContent(149, $"<span class=\"m-total-bar__text\" {ScopeId}>，金额</span>\n");
                builder.OpenElement(150, "span");
                builder.AddAttribute(151, "class", "m-total-bar__amount");
                builder.AddAttribute(152, ScopeId);
                // The amount reads the stored "price" key directly, without GetPurPrice's fallback
                // to newPurPrice. Each line is multiplied through Multiply2Fix before the values
                // are summed.
                builder.AddContent(153, SelectedItems.Values.Sum(o => Multiply2Fix(new[]
                {
                    ObjectExtend.ToDecimal(o.GetValueOrDefault("price")),
                    ObjectExtend.ToDecimal(o.GetValueOrDefault("receiveQuantity"))
                })));
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.AddMarkupContent(154, "\n");

            builder.OpenElement(155, "button");
            builder.AddAttribute(156, "class", "m-total-bar__btn m-total-bar__btn--primary");
            builder.AddAttribute(157, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddAttribute(158, ScopeId);
            builder.AddMarkupContent(159, "选好了");
            builder.CloseElement();

            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
