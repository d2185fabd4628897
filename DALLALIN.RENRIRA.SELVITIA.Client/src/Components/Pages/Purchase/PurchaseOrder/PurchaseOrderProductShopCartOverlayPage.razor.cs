/*
 * Shows the purchase-order cart as an overlay page. It lists the selected products with image,
 * stock, spec, purchase price, amount, box count and a quantity stepper, with a footer total of
 * quantity and, when purchase prices may be viewed, amount. SelectedItems, keyed by specId, is the
 * cart dictionary handed in by the parent, and SelectedItemsForShow holds references to the same
 * entry dictionaries, narrowed by the search keyword. Stepper and popup edits go through
 * InputQuantity, which checks the price against Setting and then writes quantity, qty and price
 * into the entry, or removes the entry after confirmation when the quantity is zero. Removals
 * touch both collections so they stay in step, and the footer button passes Ticket and the cart to
 * the confirm page.
 */
using BarcodeScanning;
using CommunityToolkit.Maui.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json.Linq;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Web;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder;

public class PurchaseOrderProductShopCartOverlayPage : BaseOverlayComp
{
    /// <summary>
    /// Added as a bare attribute to every element built here, and the same attribute text is also
    /// written inline inside the markup strings, so changing it means changing both places or
    /// scoped styles stop matching.
    /// </summary>
    private const string CssScope = "b-rz0ezogjp9";

    /// <summary>
    /// Keyed by specId, which DeleteItem and InputQuantity use for lookups; entries are changed and
    /// removed in place, so the parent sees every change.
    /// </summary>
    [Parameter]
    public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = [];
    /// <summary>
    /// Not a parameter: the rendered subset of the cart, holding the same dictionary instances as
    /// SelectedItems.Values.
    /// </summary>
    public List<Dictionary<string, object>> SelectedItemsForShow { get; set; } = [];
    [Parameter, EditorRequired]
    public PurchaseOrderVModel Ticket { get; set; }
    [Parameter, EditorRequired]
    public PurchaseSettingVModel Setting { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Copies references, not entries, so edits made through a row write into the cart itself;
        // this runs once, so later parameter changes do not refill the list.
        SelectedItemsForShow.AddRange(SelectedItems.Values);
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// 清空
    /// </summary>
    private async Task Clear()
    {
        // Both collections are cleared only inside the callback given to Invoke together with a
        // warning confirmation, so the list and the footer totals empty together.
        await Invoke(() =>
        {
            SelectedItems.Clear();
            SelectedItemsForShow.Clear();
            StateHasChanged();
            return Task.CompletedTask;
        }, confirmMsg: "是否确认清空全部商品？", confirmType: DialogType.Warn);
    }

    /// <summary>
    /// 搜索
    /// </summary>
    private Task Search(string keyword)
    {
        // An empty keyword restores the full cart by refilling the existing list rather than
        // replacing it.
        if (keyword.IsNullOrEmpty())
        {
            SelectedItemsForShow.Clear();
            SelectedItemsForShow.AddRange(SelectedItems.Values);
        }
        else
        {
            // string.Contains is ordinal and case-sensitive; for example, keyword "123" matches
            // productNo "A1234". The filtered list still holds the cart's own dictionaries.
            SelectedItemsForShow = SelectedItems.Values.Where(o => o.GetValueOrDefault("productNo").ToStr().Contains(keyword)
            || o.GetValueOrDefault("subNo").ToStr().Contains(keyword)
            || o.GetValueOrDefault("productName").ToStr().Contains(keyword)).ToList();
        }
        StateHasChanged();
        return Task.CompletedTask;
    }

    /// <summary>
    /// 删除商品
    /// </summary>
    /// <param name="item"></param>
    private async Task DeleteItem(Dictionary<string, object> item)
    {
        // The indexer throws KeyNotFoundException if the row has no specId; if the spec is no
        // longer in the cart, nothing happens and no prompt appears.
        var specId = item["specId"].ToLong();
        if (SelectedItems.GetValueOrDefault(specId) is Dictionary<string, object> cur)
        {
            await Invoke(() =>
            {
                // Removing by reference works because the shown list holds the very instance
                // stored in SelectedItems.
                SelectedItemsForShow.Remove(cur);
                SelectedItems.Remove(specId);
                StateHasChanged();
                return Task.CompletedTask;
            }, confirmMsg: $"{item.GetValueOrDefault("productName").ToStr()}", confirmTitle: "是否确认删除？", confirmType: DialogType.Warn);
        }
    }

    /// <summary>
    /// 获取进价
    /// </summary>
    private decimal GetPurPrice(Dictionary<string, object> item)
    {
        // "price" exists once a positive quantity has been saved through InputQuantity and is
        // removed when the quantity drops to zero, which makes the method fall back to
        // newPurPrice; both paths are passed through Retain4Fix.
        if (item.ContainsKey("price"))
        {
            return item.GetValueOrDefault("price").ToDecimal().Retain4Fix();
        }
        return item.GetValueOrDefault("newPurPrice").ToDecimal().Retain4Fix();
    }

    /// <summary>
    /// 录入数量
    /// </summary>
    private async Task<bool> InputQuantity(Dictionary<string, object> item, decimal purPrice, decimal quantity)
    {
        // Both price checks apply only when quantity is above zero, so setting zero to delete
        // always gets through. Example: purPriceIsZero "0", price 0 and quantity 5 show an error
        // and return false with the entry unchanged.
        if (Setting.purPriceIsZero == "0" && purPrice == 0M && quantity > 0M)
        {
            await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]进价不能为0");
            StateHasChanged();
            return false;
        }
        // Example: purchasePriceTip "1", price 12.5, basePurPrice 10 and quantity 3 are rejected
        // before anything is written.
        if (Setting.purchasePriceTip == "1" && purPrice > item.GetValueOrDefault("basePurPrice").ToDecimal() && quantity > 0M)
        {
            await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]采购进价不能大于商品档案进价");
            StateHasChanged();
            return false;
        }

        var qtySpec = item.GetValueOrDefault("purchaseSpec").ToDecimal();
        var specId = item.GetValueOrDefault("specId").ToLong();

        // Only specs still in the cart are touched; an unknown specId changes nothing, yet true is
        // still returned.
        if (SelectedItems.GetValueOrDefault(specId) is Dictionary<string, object> current)
        {
            if (quantity > 0)
            {
                // The cart entry and the passed dictionary both get the new values, so whichever
                // one a caller holds shows them. Example: quantity 24 with purchaseSpec 12 gives
                // qty Divide4Fix(24, 12) = 2.
                current["quantity"] = quantity;
                current["qty"] = Divide4Fix(quantity, qtySpec);
                current["price"] = purPrice;
                item["quantity"] = quantity;
                item["qty"] = current["qty"];
                item["price"] = purPrice;
            }
            else
            {
                // A zero or negative quantity goes through a delete confirmation; the reset to 0
                // and the removal of price make GetPurPrice fall back to newPurPrice. The shown
                // list is filtered by specId here rather than by reference.
                await Invoke(() =>
                {
                    item["quantity"] = 0;
                    item["qty"] = 0;
                    item.Remove("price");
                    SelectedItems.Remove(specId);
                    SelectedItemsForShow.RemoveAll(o => o.GetValueOrDefault("specId").ToLong() == specId);
                    return Task.CompletedTask;
                }, confirmMsg: $"{item.GetValueOrDefault("productName").ToStr()}", confirmTitle: "是否确认删除？", confirmType: DialogType.Warn);
            }
        }
        // Every path past the two price checks returns true, which the quantity popup receives
        // through OnSubmit.
        StateHasChanged();
        return true;
    }

    protected override async Task OnEnter()
    {
        // Hands over the same SelectedItems instance, so changes made on the confirm page land in
        // this cart; the re-render after the await shows them.
        await OverlayCompService.ShowPageAsync<PurchaseOrderProductListConfirmOverlayPage>(new Dictionary<string, object>()
        {
            ["Ticket"] = Ticket,
            ["SelectedItems"] = SelectedItems
        }, false);
        StateHasChanged();
    }

    /// <summary>
    /// 显示修改箱数、数量
    /// </summary>
    private async Task ShowProductQuantityPopup(Dictionary<string, object> item)
    {
        // The popup gets a deep clone, so its edits stay away from the cart until OnSubmit maps
        // the clone back to the live entry by specId. A missing entry shows an error and returns
        // false; otherwise InputQuantity's result decides the outcome.
        await OverlayCompService.ShowPopupAsync<PurchaseOrderProductQuantityPopup>(new Dictionary<string, object>()
        {
            ["Current"] = item.DeepCloneByEmit(),
            ["OnSubmit"] = new Func<Dictionary<string, object>, decimal, decimal, Task<bool>>(async (a, purPrice, quantity)=>
            {
                var it = SelectedItems.GetValueOrDefault(a.GetValueOrDefault("specId").ToLong());
                if (it is null)
                {
                    await ShowError($"找不到商品记录");
                    return false;
                }
                return await InputQuantity(it, purPrice, quantity);
            })
        });
    }

    /// <summary>
    /// Page content is passed as ChildContent of OverlayPageLayoutComp. The sequence numbers here
    /// and below are fixed constants that Blazor's diff relies on, so they must stay unique and
    /// stable per call site and must not be computed.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildPage);
        builder.CloseComponent();
    }

    /// <summary>
    /// 页面内容
    /// </summary>
    private void BuildPage(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "b-ps-page");
        builder.AddAttribute(4, CssScope);

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "b-ps-page__header");
        builder.AddAttribute(7, CssScope);
        builder.OpenComponent<NavBarComp>(8);
        builder.AddComponentParameter(9, "Title", "已选商品");
        // Back navigation closes this overlay through Close.
        builder.AddComponentParameter(10, "OnGoBack", new Func<Task>(async () => await Close()));
        builder.AddAttribute(11, "NavBarRight", (RenderFragment)(navBuilder =>
        {
            navBuilder.OpenElement(12, "button");
            navBuilder.AddAttribute(13, "class", "b-ps-page__clear-btn");
            // Bound through EventCallback so the component re-renders after the confirm-and-clear
            // finishes.
            navBuilder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
            navBuilder.AddAttribute(15, CssScope);
            navBuilder.AddMarkupContent(16, "清空");
            navBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "b-ps-page__content");
        builder.AddAttribute(20, CssScope);
        builder.OpenComponent<SearchComp>(21);
        builder.AddComponentParameter(22, "Icon", TextInputIcon.Search);
        builder.AddComponentParameter(23, "Placeholder", "请输入商品名称、条码、助记码");
        // Each submitted keyword re-filters the shown list through Search.
        builder.AddComponentParameter(24, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
        builder.AddComponentParameter(25, "ShowScan", true);
        builder.CloseComponent();
        builder.OpenComponent<ListComp<Dictionary<string, object>>>(27);
        builder.AddComponentParameter(28, "Class", "b-ps-page__product-list");
        builder.AddComponentParameter(29, "ItemClass", "b-product-item b-product-item--purchase-shopcart");
        // Passed anew on every render because Search may replace the list instance.
        builder.AddComponentParameter(30, "Data", SelectedItemsForShow);
        // Tapping a row opens the quantity popup for that row's entry.
        builder.AddComponentParameter(31, "OnChangedItem", new Func<Dictionary<string, object>, Task>(item => ShowProductQuantityPopup(item)));
        builder.AddAttribute(32, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder => BuildItem(itemBuilder, item)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(127, "div");
        builder.AddAttribute(128, "class", "b-ps-page__footer");
        builder.AddAttribute(129, CssScope);
        builder.OpenElement(130, "div");
        builder.AddAttribute(131, "class", "m-total-bar");
        builder.AddAttribute(132, CssScope);
        builder.OpenElement(133, "div");
        builder.AddAttribute(134, "class", "m-total-bar__total");
        builder.AddAttribute(135, CssScope);
        builder.AddMarkupContent(136, "<span class=\"m-total-bar__text\" b-rz0ezogjp9>合计数量</span>\n                    ");
        builder.OpenElement(137, "span");
        builder.AddAttribute(138, "class", "m-total-bar__count");
        builder.AddAttribute(139, CssScope);
        // Totals are taken over the whole cart, not the filtered list, so searching never changes
        // them; for example, quantities 24 and 6 show 30.
        builder.AddContent(140, SelectedItems.Values.Sum(o => o.GetValueOrDefault("quantity").ToDecimal()).Retain4Fix());
        builder.CloseElement();
        // The same CanViewPrice check also hides each row's price and amount fields.
        if (CanViewPrice(PriceType.PurPrice))
        {
            builder.AddMarkupContent(141, "<span class=\"m-total-bar__text\" b-rz0ezogjp9>，金额</span>\n                        ");
            builder.OpenElement(142, "span");
            builder.AddAttribute(143, "class", "m-total-bar__amount");
            builder.AddAttribute(144, CssScope);
            // Sums Multiply2Fix(price, quantity) per entry using the stored price; for example,
            // price 2.5 with quantity 24 adds 60.
            builder.AddContent(145, SelectedItems.Values.Sum(o => Multiply2Fix(new[] { o.GetValueOrDefault("price").ToDecimal(), o.GetValueOrDefault("quantity").ToDecimal() })));
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.OpenElement(147, "button");
        builder.AddAttribute(148, "class", "m-total-bar__btn m-total-bar__btn--primary");
        builder.AddAttribute(149, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
        builder.AddAttribute(150, CssScope);
        builder.AddMarkupContent(151, "选好了");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// 商品行
    /// </summary>
    private void BuildItem(RenderTreeBuilder builder, Dictionary<string, object> item)
    {
        // Each row is wrapped in ListItemTemplate with its entry, and the visible fields come from
        // BuildItemContent.
        builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(33);
        builder.AddComponentParameter(34, "Item", item);
        builder.AddAttribute(35, "ChildContent", (RenderFragment)(contentBuilder => BuildItemContent(contentBuilder, item)));
        builder.CloseComponent();
    }

    /// <summary>
    /// 商品行内容
    /// </summary>
    private void BuildItemContent(RenderTreeBuilder builder, Dictionary<string, object> item)
    {
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "b-product-item__thumb");
        builder.AddAttribute(38, CssScope);
        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "b-product-item__image");
        builder.AddAttribute(41, CssScope);
        builder.OpenComponent<ImgComp>(42);
        builder.AddComponentParameter(43, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
        builder.AddComponentParameter(44, "ImgDefUrl", "/images/empty/product_image_empty.png");
        builder.AddComponentParameter(45, "Alt", item.GetValueOrDefault("productName").ToStr());
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "b-product-item__stock");
        builder.AddAttribute(49, CssScope);
        builder.AddMarkupContent(50, "\n                            库存 ");
        // Stock is read from warehouseStock on the entry.
        builder.AddContent(51, item.GetValueOrDefault("warehouseStock").ToDecimal());
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "b-product-item__content");
        builder.AddAttribute(55, CssScope);

        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "b-product-item__remove-btn");
        // The lambda captures this row's dictionary, and DeleteItem asks for confirmation before
        // removing it.
        builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await DeleteItem(item)));
        // Keeps the click from bubbling to the surrounding row element.
        builder.AddEventStopPropagationAttribute(59, "onclick", true);
        builder.AddAttribute(60, CssScope);
        builder.AddMarkupContent(61, "<i class=\"iconfont icon-remove-solid\" b-rz0ezogjp9></i>");
        builder.CloseElement();

        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "b-product-item__name");
        builder.AddAttribute(65, CssScope);
        builder.AddContent(66, item.GetValueOrDefault("productName"));
        builder.CloseElement();

        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "d-flex align-center");
        builder.AddAttribute(70, CssScope);
        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "b-product-item__barcode");
        builder.AddAttribute(73, CssScope);
        builder.AddContent(74, item.GetValueOrDefault("productNo"));
        builder.CloseElement();
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "b-product-item__spec-field");
        builder.AddAttribute(78, CssScope);
        builder.AddMarkupContent(79, "<label b-rz0ezogjp9>规格:</label>\n                                ");
        builder.OpenElement(80, "span");
        builder.AddAttribute(81, CssScope);
        builder.AddContent(82, item.GetValueOrDefault("specName"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(84, "div");
        builder.AddAttribute(85, "class", "d-flex align-center mt-auto");
        builder.AddAttribute(86, CssScope);
        // Purchase price and row amount are rendered only when purchase prices may be viewed.
        if (CanViewPrice(PriceType.PurPrice))
        {
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "b-product-item__price-field");
            builder.AddAttribute(89, CssScope);
            builder.AddMarkupContent(90, "<label b-rz0ezogjp9>进价</label>\n                                    ");
            builder.OpenElement(91, "span");
            builder.AddAttribute(92, CssScope);
            builder.AddContent(93, GetPurPrice(item));
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "class", "b-product-item__amount-field");
            builder.AddAttribute(97, CssScope);
            builder.AddMarkupContent(98, "<label b-rz0ezogjp9>金额</label>\n                                    ");
            builder.OpenElement(99, "span");
            builder.AddAttribute(100, CssScope);
            // Uses GetPurPrice, so before a price is stored the amount comes from newPurPrice; for
            // example, newPurPrice 3 with quantity 10 shows 30.
            builder.AddContent(101, Multiply2Fix(new[] { GetPurPrice(item), item.GetValueOrDefault("quantity").ToDecimal() }));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(103, "div");
        builder.AddAttribute(104, "class", "d-flex align-center");
        builder.AddAttribute(105, "style", "margin-top: 0.5rem");
        builder.AddAttribute(106, CssScope);
        builder.OpenElement(107, "div");
        builder.AddAttribute(108, "class", "b-product-item__qty-field");
        builder.AddAttribute(109, CssScope);
        builder.AddMarkupContent(110, "<label b-rz0ezogjp9>箱数</label>\n                                ");
        builder.OpenElement(111, "span");
        builder.AddAttribute(112, CssScope);
        // qty, as written by InputQuantity, is shown as the box count.
        builder.AddContent(113, item.GetValueOrDefault("qty").ToDecimal().Retain4Fix());
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenComponent<StepperComp>(115);
        builder.AddComponentParameter(116, "Class", "b-product-item__stepper");
        builder.AddComponentParameter(117, "Format", NumberInputFormat.Decimal4);
        // A minimum of 0 lets the stepper reach zero, which InputQuantity handles as a delete with
        // confirmation.
        builder.AddComponentParameter(118, "Min", (decimal?)0M);
        builder.AddComponentParameter(119, "Value", item.GetValueOrDefault("quantity").ToDecimal());
        // Sends the row's current purchase price, so the stepper changes only the quantity while
        // the price checks still apply.
        builder.AddComponentParameter(120, "OnValueChanged", new Func<decimal, Task>(async val => await InputQuantity(item, GetPurPrice(item), val)));
        builder.CloseComponent();
        builder.OpenElement(122, "div");
        builder.AddAttribute(123, "class", "b-product-item__unit");
        builder.AddAttribute(124, CssScope);
        builder.AddContent(125, item.GetValueOrDefault("unitName"));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
