/*
 * Shows the products picked for a purchase receipt in an overlay, lets the user filter them by
 * keyword, shows totals, and submits the receipt with an optional audit. The parent passes
 * SelectedItems, a map of per-product field dictionaries keyed by a long. SelectedItemsForShow is
 * the filtered copy that the list renders. Search changes only that copy, while the totals and the
 * submit always use the whole of SelectedItems. The markup is built by hand in BuildRenderTree and
 * its helper methods, and each element has a fixed sequence number.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt
{
    /// <summary>
    /// 采购入库单商品清单确认覆盖层页面
    /// </summary>

    public class PurchaseReceiptProductListConfirmOverlayPage : BaseOverlayComp
    {
        public PurchaseReceiptProductListConfirmOverlayPage()
        {
        }
        #region 属性服务
        /// <summary>
        /// Used only by OnEnter, first to submit the receipt and then to audit the saved ticket.
        /// </summary>
        [Inject]
        PurchaseReceiptService PurchaseReceiptService { get; set; }

        /// <summary>
        /// 票据信息（基础票据信息，包含基本的采购入库单显示字段）
        /// </summary>
        [Parameter, EditorRequired]
        public PurchaseReceiptVModel Ticket { get; set; }
        /// <summary>
        /// 已选商品数据（用于入库数量明细的全局共享，父页面传递列表引用）
        /// </summary>
        [Parameter, EditorRequired]
        public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = new Dictionary<long, Dictionary<string, object>>();

        #endregion

        /// <summary>
        /// Fills the display list with every selected item, so the list shows everything before any
        /// search. The list holds the same inner dictionaries as SelectedItems, not copies of them.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            SelectedItemsForShow.AddRange(SelectedItems.Values);

            await base.OnInitializedAsync();
        }

        #region 按钮事件
        /// <summary>
        /// Handles SearchComp submits. An empty or null keyword restores the full list. Any other
        /// keyword keeps only the items whose productNo, subNo or productName contains it.
        /// String.Contains is ordinal and case-sensitive, so keyword "A1" matches productNo "XA12"
        /// but not "xa12".
        /// </summary>
        private Task Search(string keyword)
        {
            if (keyword.IsNullOrEmpty())
            {
                // Clearing before re-adding stops the items being duplicated when the user clears
                // the keyword after an earlier empty search.
                SelectedItemsForShow.Clear();
                SelectedItemsForShow.AddRange(SelectedItems.Values);
            }
            else
            {
                // Assigns a new list instead of changing the old one. The next render passes this
                // new reference to the ListComp Data parameter.
                SelectedItemsForShow = SelectedItems.Values.Where(o => o.GetValueOrDefault("productNo").ToStr().Contains(keyword) || o.GetValueOrDefault("subNo").ToStr().Contains(keyword) || o.GetValueOrDefault("productName").ToStr().Contains(keyword)).ToList();
            }

            this.StateHasChanged();
            return Task.CompletedTask;
        }
        /// <summary>
        /// Bound to the receive button. The first delegate submits the ticket while loading is
        /// shown. The second delegate reads its result and, if a ticket came back, shows the
        /// success prompt with the ticket number. One prompt callback audits the new ticket and the
        /// other only returns to the list.
        /// </summary>
        protected async override Task OnEnter()
        {
            // Declared outside both lambdas so the second delegate can read what the submit
            // stored. If it stays null, nothing further happens and the overlay stays open.
            BaseTicketVModel? ticket = null;
            await InvokeInLoading(async () =>
            {
                // Sends every entry in SelectedItems rather than SelectedItemsForShow, so an
                // active search filter never drops products from the submitted receipt.
                ticket = await PurchaseReceiptService.PurchaseReceiptSubmit(Ticket, SelectedItems.Values.ToList());
            }, async () =>
            {
                if (ticket != null)
                {        
                    await InvokeAfterTicketSuccess("采购入库单保存成功", ticket.ticketNo, async () =>
                    {
                        await InvokeInLoading(async () =>
                        {
                            // Audits by the ticketId returned from the submit, so the audit
                            // applies to the receipt that was just saved.
                            await PurchaseReceiptService.PurchaseReceiptAudit(ticket.ticketId);
                        }, async () =>
                        {
                            await ShowInfo("审核成功");
                            // Navigation comes after the info message, so the user sees the audit
                            // result before leaving.
                            await NavigateTo("purchase/receipt/list");
                        }, "", "", DialogType.CommonConfirm, null, true, false, "加载中...");
                    }, async () =>
                    {
                        // Without an audit the page still leaves for the receipt list, so every
                        // successful submit ends on that list.
                        await NavigateTo("purchase/receipt/list");
                    });
                }
            }, "", "", DialogType.CommonConfirm, null, true, true, "加载中...");

        }

        #endregion
        #region 辅助方法

        /// <summary>
        /// 过滤显示的商品数据
        /// </summary>
        public List<Dictionary<string, object>> SelectedItemsForShow { get; set; } = new List<Dictionary<string, object>>();

        #endregion
        #region 页面布局

        /// <summary>
        /// 样式隔离属性
        /// </summary>
        private const string ScopeAttribute = "b-j9pckvk9h5";

        /// <summary>
        /// Wraps the page in OverlayPageLayoutComp and passes RenderPageContent as its
        /// ChildContent. The sequence numbers here and in the helper methods are hand-written
        /// constants. Blazor diffing needs each one to stay tied to the same code position, so new
        /// elements need new unused numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<OverlayPageLayoutComp>(0);
            builder.AddAttribute(1, "ChildContent", new RenderFragment(RenderPageContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// 页面主体：头部、商品列表、底部合计栏
        /// </summary>
        private void RenderPageContent(RenderTreeBuilder builder)
        {
            // Each element gets ScopeAttribute as a valueless attribute so the isolated CSS
            // selectors match it. The same attribute text is also hard-coded inside the markup
            // strings below, so changing the constant means editing those strings as well.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "b-oc-page");
            builder.AddAttribute(4, ScopeAttribute);

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "b-oc-page__header");
            builder.AddAttribute(7, ScopeAttribute);
            builder.OpenComponent<NavBarComp>(8);
            builder.AddComponentParameter(9, "Title", "确认采购入库单信息");
            // The back button in the nav bar closes the overlay.
            Func<Task> goBack = async () => await Close();
            builder.AddComponentParameter(10, "OnGoBack", goBack);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(11, "\n        ");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "b-oc-page__content");
            builder.AddAttribute(14, ScopeAttribute);
            builder.OpenComponent<SearchComp>(15);
            builder.AddComponentParameter(16, "Icon", TextInputIcon.Search);
            builder.AddComponentParameter(17, "Placeholder", "请输入商品名称、条码、助记码");
            // Created with this component as receiver, so the component re-renders after Search
            // finishes.
            builder.AddComponentParameter(18, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
            builder.AddComponentParameter(19, "ShowScan", true);
            builder.CloseComponent();
            builder.AddMarkupContent(20, "\n            ");
            builder.OpenComponent<ListComp<Dictionary<string, object>>>(21);
            builder.AddComponentParameter(22, "Class", "b-oc-page__product-list");
            builder.AddComponentParameter(23, "ItemClass", "b-product-item b-product-item--purchase-confirm");
            // Read on every render, so after Search replaces SelectedItemsForShow the list gets
            // the new reference.
            builder.AddComponentParameter(24, "Data", SelectedItemsForShow);
            builder.AddAttribute(25, "ItemTemplate", new RenderFragment<Dictionary<string, object>>(RenderItemTemplate));
            builder.CloseComponent();
            builder.CloseElement();
            // The numbering jumps from 25 to 103 because 26 to 102 are used by RenderItemTemplate
            // and RenderProductItem.
            builder.AddMarkupContent(103, "\n        ");

            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "b-oc-page__footer");
            builder.AddAttribute(106, ScopeAttribute);
            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "m-total-bar");
            builder.AddAttribute(109, ScopeAttribute);
            // Writes the quantity and amount spans, numbered 110 to 122, into the bar before the
            // submit button.
            RenderTotal(builder);
            builder.AddMarkupContent(123, "\n                ");
            builder.OpenElement(124, "button");
            builder.AddAttribute(125, "class", "m-total-bar__btn m-total-bar__btn--primary");
            // Clicking the button runs OnEnter, which does the submit and the optional audit.
            builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddAttribute(127, ScopeAttribute);
            builder.AddMarkupContent(128, "收货");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Closes the root div opened at the start of this method, after the header, content
            // and footer.
            builder.CloseElement();
        }

        /// <summary>
        /// 合计数量与金额
        /// </summary>
        private void RenderTotal(RenderTreeBuilder builder)
        {
            // Totals are computed from SelectedItems, not from the filtered list, so they stay the
            // same while a search is active.
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "m-total-bar__total");
            builder.AddAttribute(112, ScopeAttribute);
            builder.AddMarkupContent(113, "<span class=\"m-total-bar__text\" b-j9pckvk9h5>合计数量</span>\n                    ");
            builder.OpenElement(114, "span");
            builder.AddAttribute(115, "class", "m-total-bar__count");
            builder.AddAttribute(116, ScopeAttribute);
            // Adds received and gift quantities for each item. For example, items with receive 2
            // and gift 1, and with receive 3 and gift 0, give a total of 6.
            var totalQuantity = SelectedItems.Values.Sum(o => o.GetValueOrDefault("receiveQuantity").ToDecimal() + o.GetValueOrDefault("giftReceiveQuantity").ToDecimal());
            builder.AddContent(117, totalQuantity.Retain4Fix());
            builder.CloseElement();
            // The amount part is shown only when the user may view purchase prices. Otherwise the
            // bar shows only the quantity.
            if (CanViewPrice(PriceType.PurchasePrice))
            {
                builder.AddMarkupContent(118, "<span class=\"m-total-bar__text\" b-j9pckvk9h5>，金额</span>\n                        ");
                builder.OpenElement(119, "span");
                builder.AddAttribute(120, "class", "m-total-bar__amount");
                builder.AddAttribute(121, ScopeAttribute);
                // The amount multiplies price by receiveQuantity alone, through Multiply2Fix for
                // each item before summing, so gift quantities add nothing. An item with price
                // 1.5, receive 2 and gift 1 contributes Multiply2Fix of {1.5, 2}.
                var totalAmount = SelectedItems.Values.Sum(o => Multiply2Fix(new decimal[] { o.GetValueOrDefault("price").ToDecimal(), o.GetValueOrDefault("receiveQuantity").ToDecimal() }));
                builder.AddContent(122, totalAmount);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// 商品列表项模板
        /// </summary>
        private RenderFragment RenderItemTemplate(Dictionary<string, object> item)
        {
            // Returns a closure over the item. ListItemTemplate gets the item both as its Item
            // parameter and through the ChildContent that renders its fields.
            return builder =>
            {
                builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(26);
                builder.AddComponentParameter(27, "Item", item);
                builder.AddAttribute(28, "ChildContent", new RenderFragment(content => RenderProductItem(content, item)));
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// 单个商品的显示内容
        /// </summary>
        private void RenderProductItem(RenderTreeBuilder builder, Dictionary<string, object> item)
        {
            // Renders the image, then the name with the received quantity, then the barcode row
            // with an optional gift badge, then the unit, price, spec and amount fields. The price
            // and amount fields depend on the purchase-price permission.
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "b-product-item__image");
            builder.AddAttribute(31, ScopeAttribute);
            builder.OpenComponent<ImgComp>(32);
            // ImgComp is given a default empty-product image alongside the stored address.
            builder.AddComponentParameter(33, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
            builder.AddComponentParameter(34, "ImgDefUrl", "/images/empty/product_image_empty.png");
            builder.AddComponentParameter(35, "Alt", "");
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(36, "\n                        ");

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "b-product-item__content");
            builder.AddAttribute(39, ScopeAttribute);

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "d-flex align-center");
            builder.AddAttribute(42, ScopeAttribute);
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "b-product-item__name");
            builder.AddAttribute(45, ScopeAttribute);
            builder.AddContent(46, item.GetValueOrDefault("productName"));
            builder.CloseElement();
            builder.AddMarkupContent(47, "\n                                ");
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "b-product-item__count");
            builder.AddAttribute(50, ScopeAttribute);
            // This count shows only receiveQuantity. The gift quantity appears separately in the
            // badge below.
            builder.AddContent(51, item.GetValueOrDefault("receiveQuantity").ToDecimal().Retain4Fix());
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\n                            ");

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "d-flex justify-space-between align-center");
            builder.AddAttribute(55, ScopeAttribute);
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "b-product-item__barcode");
            builder.AddAttribute(58, ScopeAttribute);
            builder.AddContent(59, item.GetValueOrDefault("productNo"));
            builder.CloseElement();
            // The gift badge appears only when the gift quantity converts to more than zero.
            if (item.GetValueOrDefault("giftReceiveQuantity").ToDecimal() > 0m)
            {
                builder.OpenElement(60, "div");
                builder.AddAttribute(61, "class", "b-product-item__gift-field");
                builder.AddAttribute(62, ScopeAttribute);
                builder.AddMarkupContent(63, "<label b-j9pckvk9h5>赠送</label>\n                                        ");
                builder.OpenElement(64, "span");
                builder.AddAttribute(65, ScopeAttribute);
                builder.AddContent(66, item.GetValueOrDefault("giftReceiveQuantity").ToDecimal().Retain4Fix());
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(67, "\n                            ");

            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "b-product-item__detail-fields");
            builder.AddAttribute(70, ScopeAttribute);

            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "b-product-item__detail-field");
            builder.AddAttribute(73, ScopeAttribute);
            builder.AddMarkupContent(74, "<label class=\"b-product-item__detail-label\" b-j9pckvk9h5>单位</label>\n                                    ");
            builder.OpenElement(75, "span");
            builder.AddAttribute(76, "class", "b-product-item__detail-value");
            builder.AddAttribute(77, ScopeAttribute);
            builder.AddContent(78, item.GetValueOrDefault("unitName"));
            builder.CloseElement();
            builder.CloseElement();

            // Uses the same permission check as the footer, so the price field and the footer
            // amount are shown or hidden together.
            if (CanViewPrice(PriceType.PurchasePrice))
            {
                builder.OpenElement(79, "div");
                builder.AddAttribute(80, "class", "b-product-item__detail-field");
                builder.AddAttribute(81, ScopeAttribute);
                builder.AddMarkupContent(82, "<label class=\"b-product-item__detail-label\" b-j9pckvk9h5>进价</label>\n                                        ");
                builder.OpenElement(83, "span");
                builder.AddAttribute(84, "class", "b-product-item__detail-value");
                builder.AddAttribute(85, ScopeAttribute);
                builder.AddContent(86, item.GetValueOrDefault("price").ToDecimal().Retain4Fix());
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "b-product-item__detail-field");
            builder.AddAttribute(89, ScopeAttribute);
            builder.AddMarkupContent(90, "<label class=\"b-product-item__detail-label\" b-j9pckvk9h5>规格</label>\n                                    ");
            builder.OpenElement(91, "span");
            builder.AddAttribute(92, "class", "b-product-item__detail-value");
            builder.AddAttribute(93, ScopeAttribute);
            builder.AddContent(94, item.GetValueOrDefault("specName"));
            builder.CloseElement();
            builder.CloseElement();

            // The amount field follows the same purchase-price permission as the price field above
            // it.
            if (CanViewPrice(PriceType.PurchasePrice))
            {
                builder.OpenElement(95, "div");
                builder.AddAttribute(96, "class", "b-product-item__detail-field");
                builder.AddAttribute(97, ScopeAttribute);
                builder.AddMarkupContent(98, "<label class=\"b-product-item__detail-label\" b-j9pckvk9h5>金额</label>\n                                        ");
                builder.OpenElement(99, "span");
                builder.AddAttribute(100, "class", "b-product-item__detail-value");
                builder.AddAttribute(101, ScopeAttribute);
                // Uses the same price times receiveQuantity formula as RenderTotal, so the footer
                // amount is the sum of these per-line amounts.
                builder.AddContent(102, Multiply2Fix(new decimal[] { item.GetValueOrDefault("price").ToDecimal(), item.GetValueOrDefault("receiveQuantity").ToDecimal() }));
                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes the detail-fields div and then the content div opened after the image.
            builder.CloseElement();
            builder.CloseElement();
        }

        #endregion
    }
}
