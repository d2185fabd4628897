/*
 * Shows the products already picked for a wholesale sale and lets the user search, edit
 * quantities, remove items, clear the list and move on to confirmation. BuildRenderTree places
 * BuildPageContent inside OverlayPageLayoutComp. BuildPageContent lays out the nav bar, the search
 * box, the product list and the total bar, and hands each list row to BuildProductItem. Quantity
 * edits arrive either from a row's stepper or from the popup opened by ShowProductQuantityPopup,
 * and both routes end in InputQuantity. Ticket, Setting and the selected items come from the base
 * page, are read on every render, and are passed on to the confirm page by OnEnter.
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
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell
{
    public class WholesaleSellProductShopCartOverlayPage : BaseWholesaleProductShopCartOverlayPage<WholesaleSellVModel>
    {
        /// <summary>
        /// The confirm step runs CheckSubmitData first and only then opens the confirm page with
        /// Ticket, SelectedItems and Setting, all inside a single Invoke call.
        /// </summary>
        protected override async Task OnEnter()
        {
            await Invoke(async () =>
            {
                // 各简历商品表提交前校验
                CheckSubmitData();
                // 跳转到订单确认页面
                await OverlayCompService.ShowPageAsync<WholesaleSellProductListConfirmOverlayPage>(new Dictionary<string, object?>
                {
                    { "Ticket", Ticket },
                    { "SelectedItems", SelectedItems },
                    { "Setting", Setting }
                }, false);
            });
            // Requests a re-render after the Invoke call completes.
            StateHasChanged();
        }

        /// <summary>
        /// 显示修改销售数量弹出层
        /// </summary>
        /// <param name="item">商品</param>
        /// <returns></returns>
        private async Task ShowProductQuantityPopup(WholesaleTicketProductVModel item)
        {
            // The popup receives the result of item.DeepCloneByEmit() as Current rather than the
            // displayed item itself.
            await OverlayCompService.ShowPopupAsync<WholesaleSellProductQuantityPopup>(new Dictionary<string, object?>
             {
                 { "Current", item.DeepCloneByEmit()},
                 { "Setting", Setting},
                 { "OnSubmit" , async (WholesaleTicketProductVModel newItem) =>
                     {
                         // The edited model from the popup goes to InputQuantity, and
                         // InputQuantity's result is returned to the popup as the submit result.
                         return await InputQuantity(newItem);
                     }
                 }
             });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<OverlayPageLayoutComp>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildPageContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// 页面主体：头部、商品列表与底部合计栏
        /// </summary>
        private void BuildPageContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "b-ps-page");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "b-ps-page__header");
            builder.OpenComponent<NavBarComp>(8);
            builder.AddComponentParameter(9, "Title", "已选商品");
            // The back arrow closes this overlay through Close.
            builder.AddComponentParameter(10, "OnGoBack", (Func<Task>)(async () => await Close()));
            builder.AddAttribute(11, "NavBarRight", (RenderFragment)(navBuilder =>
            {
                // The clear button is only rendered when Setting.CanModifySellItem is set. The
                // same flag gates each row's remove button, so both ways of deleting appear and
                // disappear together.
                if (Setting.CanModifySellItem)
                {
                    navBuilder.OpenElement(12, "button");
                    navBuilder.AddAttribute(13, "class", "b-ps-page__clear-btn");
                    navBuilder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
                    navBuilder.AddMarkupContent(16, "清空");
                    navBuilder.CloseElement();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "b-ps-page__content");
            builder.OpenComponent<SearchComp>(21);
            builder.AddComponentParameter(22, "Icon", TextInputIcon.Search);
            builder.AddComponentParameter(23, "Placeholder", "请输入商品名称、条码、助记码");
            // Submitted search text goes to Search, and the scan button is enabled on the same
            // box.
            builder.AddComponentParameter(24, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
            builder.AddComponentParameter(25, "ShowScan", true);
            builder.CloseComponent();

            builder.OpenComponent<ListComp<WholesaleTicketProductVModel>>(27);
            builder.AddComponentParameter(28, "Class", "b-ps-page__product-list");
            builder.AddComponentParameter(29, "ItemClass", "b-product-item b-product-item--wholesale-shopcart");
            // The list binds SelectedItemsForShow, while the footer totals sum SelectedItems, so
            // the totals are always taken from SelectedItems whatever the list currently shows.
            builder.AddComponentParameter(30, "Data", SelectedItemsForShow);
            // Changing a row opens the quantity popup for that row's item.
            builder.AddComponentParameter(31, "OnChangedItem", (Func<WholesaleTicketProductVModel, Task>)(item => ShowProductQuantityPopup(item)));
            // Each row is wrapped in ListItemTemplate with BuildProductItem as its content.
            // Sequence numbers inside this lambda belong to the row's own builder, not the page
            // builder.
            builder.AddAttribute(32, "ItemTemplate", (RenderFragment<WholesaleTicketProductVModel>)(item => itemBuilder =>
            {
                itemBuilder.OpenComponent<ListItemTemplate<WholesaleTicketProductVModel>>(33);
                itemBuilder.AddComponentParameter(34, "Item", item);
                itemBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(contentBuilder => BuildProductItem(contentBuilder, item)));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            // Sequence numbers here jump past the range used by the row markup. They only need to
            // be unique and stable per call site, so the gap has no effect.
            builder.OpenElement(142, "div");
            builder.AddAttribute(143, "class", "b-ps-page__footer");
            builder.OpenElement(145, "div");
            builder.AddAttribute(146, "class", "m-total-bar");
            builder.OpenElement(148, "div");
            builder.AddAttribute(149, "class", "m-total-bar__total");
            builder.AddMarkupContent(151, "<span class=\"m-total-bar__text\">合计数量</span>");
            builder.OpenElement(152, "span");
            builder.AddAttribute(153, "class", "m-total-bar__count");
            // The count adds gift units to sold units across every selected item. For example,
            // items with quantity 3 and gift 1, and quantity 2 and gift 0, show 6.
            builder.AddContent(155, SelectedItems.Sum(o => o.quantity + o.giftQuantity));
            builder.CloseElement();
            // The amount segment is only rendered when wholesale prices may be viewed, while the
            // count is always shown.
            if (CanViewPrice(PriceType.WholesalePrice))
            {
                builder.AddMarkupContent(156, "<span class=\"m-total-bar__text\">，金额</span>");
                builder.OpenElement(157, "span");
                builder.AddAttribute(158, "class", "m-total-bar__amount");
                builder.AddContent(160, SelectedItems.Sum(o => o.amount));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenElement(162, "button");
            builder.AddAttribute(163, "class", "m-total-bar__btn m-total-bar__btn--primary");
            // 选好了 triggers the same OnEnter confirm step, with its validation and navigation.
            builder.AddAttribute(164, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddMarkupContent(166, "选好了");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// 单个已选商品的展示内容
        /// </summary>
        private void BuildProductItem(RenderTreeBuilder builder, WholesaleTicketProductVModel item)
        {
            // The left column holds the image, which falls back to a default picture, and the
            // warehouse stock.
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "b-product-item__thumb");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "b-product-item__image");
            builder.OpenComponent<ImgComp>(42);
            builder.AddComponentParameter(43, "ImgUrl", item.storageAddress);
            builder.AddComponentParameter(44, "ImgDefUrl", "/images/empty/product_image_empty.png");
            builder.AddComponentParameter(45, "Alt", item.productName);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "b-product-item__stock");
            builder.AddMarkupContent(50, "库存 ");
            builder.AddContent(51, item.warehouseStock);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "b-product-item__content");
            // The remove button is hidden when Setting.CanModifySellItem is not set, matching the
            // header's clear button.
            if (Setting.CanModifySellItem)
            {
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "b-product-item__remove-btn");
                builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await DeleteItem(item)));
                // Stops the click from bubbling to the row's enclosing elements, so removing an
                // item does not also trigger row-level click handling.
                builder.AddEventStopPropagationAttribute(59, "onclick", true);
                builder.AddMarkupContent(61, "<i class=\"iconfont icon-remove-solid\"></i>");
                builder.CloseElement();
            }
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "b-product-item__name");
            builder.AddContent(65, item.productName);
            builder.CloseElement();

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "d-flex align-center");
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "b-product-item__barcode");
            builder.AddContent(73, item.productNo);
            builder.CloseElement();
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "b-product-item__spec-field");
            builder.AddMarkupContent(78, "<label>规格:</label>");
            builder.OpenElement(79, "span");
            builder.AddContent(81, item.specName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The batch number line is rendered only when batchStockFlag is exactly 1; any other
            // value skips it.
            if (item.batchStockFlag == 1)
            {
                builder.OpenElement(82, "div");
                builder.AddAttribute(83, "class", "b-product-item__batch-no-field");
                builder.AddAttribute(84, "style", "margin-bottom: 0.25rem;");
                builder.AddMarkupContent(86, "<label>批号&nbsp;</label>");
                builder.OpenElement(87, "span");
                builder.AddContent(89, item.batchNo);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "d-flex align-center mt-auto");
            // The price and amount use the same CanViewPrice check as the footer, so a user who
            // cannot see prices sees neither per-row nor total amounts.
            if (CanViewPrice(PriceType.WholesalePrice))
            {
                builder.OpenElement(93, "div");
                builder.AddAttribute(94, "class", "b-product-item__price-field");
                builder.AddMarkupContent(96, "<label>批发价</label>");
                builder.OpenElement(97, "span");
                builder.AddContent(99, item.price);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(101, "div");
                builder.AddAttribute(102, "class", "b-product-item__amount-field");
                builder.AddMarkupContent(104, "<label>金额</label>");
                builder.OpenElement(105, "span");
                builder.AddContent(107, item.amount);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(109, "div");
            builder.AddAttribute(110, "class", "d-flex align-center");
            builder.AddAttribute(111, "style", "margin-top: 0.5rem");
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "b-product-item__qty-field");
            builder.AddMarkupContent(116, "<label>箱数</label>");
            builder.OpenElement(117, "span");
            // The box count is shown as plain text; only quantity is editable on the row, through
            // the stepper.
            builder.AddContent(119, item.qty);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(121, "div");
            builder.AddAttribute(122, "class", "b-product-item__gift-field");
            builder.AddMarkupContent(124, "<label>赠送</label>");
            builder.OpenElement(125, "span");
            builder.AddContent(127, item.giftQuantity);
            builder.CloseElement();
            builder.CloseElement();
            // The stepper is disabled unless Setting.CanModifySellQuantity is set. Min 0 keeps it
            // from stepping below zero, and it uses the four-decimal number format.
            builder.OpenComponent<StepperComp>(129);
            builder.AddComponentParameter(130, "Class", "b-product-item__stepper");
            builder.AddComponentParameter(131, "Disabled", !Setting.CanModifySellQuantity);
            builder.AddComponentParameter(132, "Format", NumberInputFormat.Decimal4);
            builder.AddComponentParameter(133, "Min", (decimal?)0m);
            builder.AddComponentParameter(134, "Value", item.quantity);
            builder.AddComponentParameter(135, "ValueChanged", EventCallback.Factory.Create<decimal>(this, async (decimal value) =>
            {
                // Unlike the popup route, the stepper writes the new value into the displayed item
                // itself before InputQuantity runs, so InputQuantity receives the same object the
                // list shows.
                item.quantity = value;
                await InputQuantity(item);
            }));
            builder.CloseComponent();
            builder.OpenElement(137, "div");
            builder.AddAttribute(138, "class", "b-product-item__unit");
            builder.AddContent(140, item.unitName);
            builder.CloseElement();
            builder.CloseElement();

            // Closes the content column opened after the thumbnail.
            builder.CloseElement();
        }
    }
}
