/*
 * Shows the wholesale return cart: the products already selected, each with an editable quantity,
 * plus a footer total and a confirm button. Quantity edits go through InputQuantity by two routes.
 * The inline stepper first writes the new value onto the listed item. The quantity popup, opened
 * through the list's OnChangedItem, works on a DeepCloneByEmit result and hands the edited model
 * back. The list binds SelectedItemsForShow and the search box feeds Search, while the footer
 * totals read SelectedItems. Confirming runs CheckSubmitData and then opens the confirm overlay
 * page. Clearing and removing are offered only when Setting.CanModifyReturnItem is true.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn;

public class WholesaleReturnProductShopCartOverlayPage : BaseWholesaleProductShopCartOverlayPage<WholesaleReturnVModel>
{
    /// <summary>
    /// CheckSubmitData runs before the confirm page opens, inside the same Invoke callback.
    /// StateHasChanged runs afterwards, outside that callback, to re-render this page once the
    /// confirm page call returns.
    /// </summary>
    protected override async Task OnEnter()
    {
        await Invoke(async () =>
        {
            CheckSubmitData();
            // The parameters hand over the SelectedItems reference itself, not a list built here,
            // along with Ticket and Setting.
            await OverlayCompService.ShowPageAsync<WholesaleReturnProductListConfirmOverlayPage>(new Dictionary<string, object?>
            {
                { "Ticket", Ticket },
                { "SelectedItems", SelectedItems },
                { "Setting", Setting },
            }, false);
        });

        StateHasChanged();
    }

    /// <summary>
    /// Runs when the list reports a changed item. The popup gets DeepCloneByEmit's result as
    /// Current rather than the listed item. Its OnSubmit forwards the edited model to InputQuantity
    /// and returns that bool to the popup.
    /// </summary>
    private async Task ShowProductQuantityPopup(WholesaleTicketProductVModel item)
    {
        await OverlayCompService.ShowPopupAsync<WholesaleReturnProductQuantityPopup>(new Dictionary<string, object?>
        {
            { "Current", item.DeepCloneByEmit() },
            { "Setting", Setting },
            { "OnSubmit", new Func<WholesaleTicketProductVModel, Task<bool>>(async (WholesaleTicketProductVModel newItem) =>
                {
                    return await InputQuantity(newItem);
                })
            }
        });
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(page =>
        {
            page.OpenElement(2, "div");
            page.AddAttribute(3, "class", "b-ps-page");

            page.OpenElement(4, "div");
            page.AddAttribute(5, "class", "b-ps-page__header");
            page.OpenComponent<NavBarComp>(6);
            page.AddComponentParameter(7, "Title", "已选商品");
            // Going back only closes this overlay, without running CheckSubmitData or opening the
            // confirm page.
            page.AddComponentParameter(8, "OnGoBack", new Func<Task>(async () => await Close()));
            page.AddAttribute(9, "NavBarRight", (RenderFragment)(navBar =>
            {
                // Clear is offered only when return items may be modified; the same flag gates the
                // per-row remove button below.
                if (Setting.CanModifyReturnItem)
                {
                    navBar.OpenElement(10, "button");
                    navBar.AddAttribute(11, "class", "b-ps-page__clear-btn");
                    navBar.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(Clear)));
                    navBar.AddContent(13, "清空");
                    navBar.CloseElement();
                }
            }));
            page.CloseComponent();
            page.CloseElement();

            page.OpenElement(14, "div");
            page.AddAttribute(15, "class", "b-ps-page__content");
            page.OpenComponent<SearchComp>(16);
            page.AddComponentParameter(17, "Icon", TextInputIcon.Search);
            page.AddComponentParameter(18, "Placeholder", "请输入商品名称、条码、助记码");
            // Submitted text goes to Search. The list below shows SelectedItemsForShow, not
            // SelectedItems.
            page.AddComponentParameter(19, "OnSubmit", EventCallback.Factory.Create<string>(this, new Func<string, Task>(Search)));
            page.AddComponentParameter(20, "ShowScan", true);
            page.CloseComponent();

            page.OpenComponent<ListComp<WholesaleTicketProductVModel>>(21);
            page.AddComponentParameter(22, "Class", "b-ps-page__product-list");
            page.AddComponentParameter(23, "ItemClass", "b-product-item b-product-item--wholesale-shopcart");
            page.AddComponentParameter(24, "Data", SelectedItemsForShow);
            // Every changed item opens the quantity popup for that same item.
            page.AddComponentParameter(25, "OnChangedItem", new Func<WholesaleTicketProductVModel, Task>(item => ShowProductQuantityPopup(item)));
            // The template captures item per row, so the remove handler and the stepper inside act
            // on that row's model.
            page.AddAttribute(26, "ItemTemplate", (RenderFragment<WholesaleTicketProductVModel>)(item => itemBuilder =>
            {
                itemBuilder.OpenComponent<ListItemTemplate<WholesaleTicketProductVModel>>(27);
                itemBuilder.AddComponentParameter(28, "Item", item);
                itemBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenElement(30, "div");
                    row.AddAttribute(31, "class", "b-product-item__thumb");
                    row.OpenElement(32, "div");
                    row.AddAttribute(33, "class", "b-product-item__image");
                    row.OpenComponent<ImgComp>(34);
                    row.AddComponentParameter(35, "ImgUrl", item.storageAddress);
                    row.AddComponentParameter(36, "ImgDefUrl", "/images/empty/product_image_empty.png");
                    row.AddComponentParameter(37, "Alt", item.productName);
                    row.CloseComponent();
                    row.CloseElement();
                    row.OpenElement(38, "div");
                    row.AddAttribute(39, "class", "b-product-item__stock");
                    row.AddContent(40, "库存 ");
                    row.AddContent(41, item.warehouseStock);
                    row.CloseElement();
                    row.CloseElement();

                    row.OpenElement(42, "div");
                    row.AddAttribute(43, "class", "b-product-item__content");
                    if (Setting.CanModifyReturnItem)
                    {
                        row.OpenElement(44, "div");
                        row.AddAttribute(45, "class", "b-product-item__remove-btn");
                        row.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(async () => await DeleteItem(item))));
                        // Stopping propagation keeps the remove click from also reaching the
                        // enclosing list item's own click handling.
                        row.AddEventStopPropagationAttribute(47, "onclick", true);
                        row.AddMarkupContent(48, "<i class=\"iconfont icon-remove-solid\"></i>");
                        row.CloseElement();
                    }
                    row.OpenElement(49, "div");
                    row.AddAttribute(50, "class", "b-product-item__name");
                    row.AddContent(51, item.productName);
                    row.CloseElement();

                    row.OpenElement(52, "div");
                    row.AddAttribute(53, "class", "d-flex align-center");
                    row.OpenElement(54, "div");
                    row.AddAttribute(55, "class", "b-product-item__barcode");
                    row.AddContent(56, item.productNo);
                    row.CloseElement();
                    row.OpenElement(57, "div");
                    row.AddAttribute(58, "class", "b-product-item__spec-field");
                    row.AddMarkupContent(59, "<label>规格:</label> ");
                    row.OpenElement(60, "span");
                    row.AddContent(61, item.specName);
                    row.CloseElement();
                    row.CloseElement();
                    row.CloseElement();

                    // The batch number line shows only when batchStockFlag is 1; any other value
                    // hides it.
                    if (item.batchStockFlag == 1)
                    {
                        row.OpenElement(62, "div");
                        row.AddAttribute(63, "class", "b-product-item__batch-no-field");
                        row.AddAttribute(64, "style", "margin-bottom: 0.25rem;");
                        row.AddMarkupContent(65, "<label>批号&nbsp;</label> ");
                        row.OpenElement(66, "span");
                        row.AddContent(67, item.batchNo);
                        row.CloseElement();
                        row.CloseElement();
                    }

                    row.OpenElement(68, "div");
                    row.AddAttribute(69, "class", "d-flex align-center mt-auto");
                    // Unit price and line amount show only when
                    // CanViewPrice(PriceType.WholesalePrice) is true. The footer amount is gated
                    // the same way.
                    if (CanViewPrice(PriceType.WholesalePrice))
                    {
                        row.OpenElement(70, "div");
                        row.AddAttribute(71, "class", "b-product-item__price-field");
                        row.AddMarkupContent(72, "<label>批发价</label> ");
                        row.OpenElement(73, "span");
                        row.AddContent(74, item.price);
                        row.CloseElement();
                        row.CloseElement();
                        row.OpenElement(75, "div");
                        row.AddAttribute(76, "class", "b-product-item__amount-field");
                        row.AddMarkupContent(77, "<label>金额</label> ");
                        row.OpenElement(78, "span");
                        row.AddContent(79, item.amount);
                        row.CloseElement();
                        row.CloseElement();
                    }
                    row.CloseElement();

                    row.OpenElement(80, "div");
                    row.AddAttribute(81, "class", "d-flex align-center");
                    row.AddAttribute(82, "style", "margin-top: 0.5rem");
                    row.OpenElement(83, "div");
                    row.AddAttribute(84, "class", "b-product-item__qty-field");
                    row.AddMarkupContent(85, "<label>箱数</label> ");
                    row.OpenElement(86, "span");
                    // The case count qty is display-only here; the stepper edits quantity, and the
                    // footer total ignores qty.
                    row.AddContent(87, item.qty);
                    row.CloseElement();
                    row.CloseElement();
                    row.OpenElement(88, "div");
                    row.AddAttribute(89, "class", "b-product-item__gift-field");
                    row.AddMarkupContent(90, "<label>赠送</label> ");
                    row.OpenElement(91, "span");
                    row.AddContent(92, item.giftQuantity);
                    row.CloseElement();
                    row.CloseElement();
                    row.OpenComponent<StepperComp>(93);
                    row.AddComponentParameter(94, "Class", "b-product-item__stepper");
                    row.AddComponentParameter(95, "Format", NumberInputFormat.Decimal4);
                    // The stepper formats to four decimal places and accepts nothing below 0.
                    row.AddComponentParameter(96, "Min", (decimal?)0m);
                    row.AddComponentParameter(97, "Value", item.quantity);
                    row.AddComponentParameter(98, "ValueChanged", EventCallback.Factory.Create<decimal>(this, new Func<decimal, Task>(async value =>
                    {
                        // The listed item itself is changed before InputQuantity runs. The popup
                        // route differs: it submits a separate model.
                        item.quantity = value;
                        await InputQuantity(item);
                    })));
                    row.CloseComponent();
                    row.OpenElement(99, "div");
                    row.AddAttribute(100, "class", "b-product-item__unit");
                    row.AddContent(101, item.unitName);
                    row.CloseElement();
                    row.CloseElement();
                    row.CloseElement();
                }));
                itemBuilder.CloseComponent();
            }));
            page.CloseComponent();
            page.CloseElement();

            page.OpenElement(102, "div");
            page.AddAttribute(103, "class", "b-ps-page__footer");
            page.OpenElement(104, "div");
            page.AddAttribute(105, "class", "m-total-bar");
            page.OpenElement(106, "div");
            page.AddAttribute(107, "class", "m-total-bar__total");
            page.AddMarkupContent(108, "<span class=\"m-total-bar__text\">合计数量</span> ");
            page.OpenElement(109, "span");
            page.AddAttribute(110, "class", "m-total-bar__count");
            // The total count adds gift quantity to quantity over every selected item. For
            // example, quantity 3 with gift 1 plus quantity 2 with gift 0 gives 6. It sums
            // SelectedItems rather than the displayed list.
            page.AddContent(111, SelectedItems.Sum(o => o.quantity + o.giftQuantity));
            page.CloseElement();
            if (CanViewPrice(PriceType.WholesalePrice))
            {
                page.AddMarkupContent(112, "<span class=\"m-total-bar__text\">，金额</span> ");
                page.OpenElement(113, "span");
                page.AddAttribute(114, "class", "m-total-bar__amount");
                // The amount total sums amount over SelectedItems, so it covers all selected items
                // regardless of what the list currently shows.
                page.AddContent(115, SelectedItems.Sum(o => o.amount));
                page.CloseElement();
            }
            page.CloseElement();
            page.OpenElement(116, "button");
            page.AddAttribute(117, "class", "m-total-bar__btn m-total-bar__btn--primary");
            // The confirm button reuses OnEnter, so it runs the same check-then-open flow.
            page.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnEnter)));
            page.AddContent(119, "选好了");
            page.CloseElement();
            page.CloseElement();
            page.CloseElement();

            page.CloseElement();
        }));
        builder.CloseComponent();
    }
}
