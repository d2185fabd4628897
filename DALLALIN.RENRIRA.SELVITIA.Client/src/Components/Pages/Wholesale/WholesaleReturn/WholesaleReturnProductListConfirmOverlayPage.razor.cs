/*
 * Shows the confirmation overlay for a wholesale return: a searchable list of the selected
 * products, a footer with the total quantity and, if permitted, the amount, and a return button
 * that submits. Pressing the button runs OnEnter, which checks the data and sends Ticket and
 * SelectedItems to WholesaleReturnService inside a loading wrapper. If a ticket comes back, a
 * success prompt offers to audit it by id, and every path after that ends on the return list page.
 * The markup is built by hand: BuildRenderTree lays out the header, search, list and footer, hands
 * each row to BuildProductItem, and that method uses BuildDetailField for its label/value pairs.
 * Wholesale-price fields appear only when CanViewPrice(PriceType.WholesalePrice) allows them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn;

public class WholesaleReturnProductListConfirmOverlayPage : BaseWholesaleProductListConfirmOverlayPage<WholesaleReturnVModel>
{
    /// <summary>
    /// This value is added as an attribute on every element and is also typed out inside the raw
    /// markup strings below, so changing it means changing both.
    /// </summary>
    private const string Scope = "b-vkrv7ynf9o";

    [Inject]
    WholesaleReturnService WholesaleReturnService{get;set;}

    protected override async Task OnEnter()
    {
        // This is declared outside both lambdas so the success callback can read the result of the
        // submit lambda; it stays null if the submit does not return a ticket.
        BaseTicketVModel ticket = null;
        await InvokeInLoading(async () =>
        {
            // Runs before the service call, so the submit only happens if this check returns
            // normally.
            CheckSubmitData();
            ticket = await WholesaleReturnService.WholesaleReturnSubmit(this.Ticket,this.SelectedItems);
        },async ()=>{
            // A null ticket ends the flow here, with no message and no navigation.
            if (ticket != null)
            {
                // The first callback audits the saved ticket by its id in a nested loading call,
                // shows the audit message and opens the list. The second callback only navigates
                // to the list, so the ticket stays saved but is not audited.
                await InvokeAfterTicketSuccess("批发退货单保存成功", ticket.ticketNo, async () =>
                {
                    await InvokeInLoading(async () => await WholesaleReturnService.WholesaleReturnAudit(ticket.ticketId), async () => {
                            await ShowInfo("审核成功"); 
                            await NavigateTo("wholesale/return/list"); 
                    }, "", "", DialogType.CommonConfirm, null, true, false, "加载中...");
                }, async () => await NavigateTo("wholesale/return/list"));
                
            }
        }, "", "", DialogType.CommonConfirm, null, true, true, "加载中...");
        
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(page =>
        {
            page.OpenElement(2, "div");
            page.AddAttribute(3, "class", "b-oc-page");
            page.AddAttribute(4, Scope);

            page.OpenElement(5, "div");
            page.AddAttribute(6, "class", "b-oc-page__header");
            page.AddAttribute(7, Scope);
            page.OpenComponent<NavBarComp>(8);
            page.AddComponentParameter(9, "Title", "确认批发退货单信息");
            page.AddComponentParameter(10, "OnGoBack", (Func<Task>)(async () => await Close()));
            page.CloseComponent();
            page.CloseElement();
            page.AddMarkupContent(11, "\n");

            page.OpenElement(12, "div");
            page.AddAttribute(13, "class", "b-oc-page__content");
            page.AddAttribute(14, Scope);
            page.OpenComponent<SearchComp>(15);
            page.AddComponentParameter(16, "Icon", TextInputIcon.Search);
            page.AddComponentParameter(17, "Placeholder", "请输入商品名称、条码、助记码");
            page.AddComponentParameter(18, "OnSubmit", EventCallback.Factory.Create<string>(this, new Func<string, Task>(Search)));
            page.AddComponentParameter(19, "ShowScan", true);
            page.CloseComponent();
            page.AddMarkupContent(20, "\n");
            // The list shows SelectedItemsForShow, which the Search callback above can affect,
            // while the footer totals are summed over SelectedItems.
            page.OpenComponent<ListComp<WholesaleTicketProductVModel>>(21);
            page.AddComponentParameter(22, "Class", "b-oc-page__product-list");
            page.AddComponentParameter(23, "ItemClass", "b-product-item b-product-item--wholesale-confirm");
            page.AddComponentParameter(24, "Data", SelectedItemsForShow);
            page.AddAttribute(25, "ItemTemplate", (RenderFragment<WholesaleTicketProductVModel>)(item => template =>
            {
                template.OpenComponent<ListItemTemplate<WholesaleTicketProductVModel>>(26);
                template.AddComponentParameter(27, "Item", item);
                // BuildProductItem uses sequence numbers 29 to 109, which is why the page builder
                // continues at 110 after the list.
                template.AddAttribute(28, "ChildContent", (RenderFragment)(row => BuildProductItem(row, item)));
                template.CloseComponent();
            }));
            page.CloseComponent();
            page.CloseElement();
            page.AddMarkupContent(110, "\n");

            page.OpenElement(111, "div");
            page.AddAttribute(112, "class", "b-oc-page__footer");
            page.AddAttribute(113, Scope);
            page.OpenElement(114, "div");
            page.AddAttribute(115, "class", "m-total-bar");
            page.AddAttribute(116, Scope);
            page.OpenElement(117, "div");
            page.AddAttribute(118, "class", "m-total-bar__total");
            page.AddAttribute(119, Scope);
            page.AddMarkupContent(120, "<span class=\"m-total-bar__text\" b-vkrv7ynf9o>合计数量</span>\n");
            page.OpenElement(121, "span");
            page.AddAttribute(122, "class", "m-total-bar__count");
            page.AddAttribute(123, Scope);
            // Gift units count toward the total. For example, items with quantity/gift of 3/1 and
            // 2/0 give 3+1+2+0 = 6.
            page.AddContent(124, SelectedItems.Sum(o => o.quantity + o.giftQuantity));
            page.CloseElement();
            // This uses the same permission check as the per-row price and amount fields, so the
            // amount total is hidden whenever those fields are.
            if (CanViewPrice(PriceType.WholesalePrice))
            {
                page.AddMarkupContent(125, "<span class=\"m-total-bar__text\" b-vkrv7ynf9o>，金额</span>\n");
                page.OpenElement(126, "span");
                page.AddAttribute(127, "class", "m-total-bar__amount");
                page.AddAttribute(128, Scope);
                // Sums the amount stored on each item rather than recomputing it from price and
                // quantity.
                page.AddContent(129, SelectedItems.Sum(o => o.amount));
                page.CloseElement();
            }
            page.CloseElement();
            page.AddMarkupContent(130, "\n");
            page.OpenElement(131, "button");
            page.AddAttribute(132, "class", "m-total-bar__btn m-total-bar__btn--danger");
            // The button calls OnEnter directly, the same entry point the base page overrides.
            page.AddAttribute(133, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            page.AddAttribute(134, Scope);
            page.AddMarkupContent(135, "退货");
            page.CloseElement();
            page.CloseElement();
            page.CloseElement();

            page.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds one row: the image, then name and quantity, then code with an optional gift count, an
    /// optional batch number and the detail fields. The fixed sequence numbers run from 29 up to
    /// the last field region at 102.
    /// </summary>
    private void BuildProductItem(RenderTreeBuilder row, WholesaleTicketProductVModel item)
    {
        row.OpenElement(29, "div");
        row.AddAttribute(30, "class", "b-product-item__image");
        row.AddAttribute(31, Scope);
        row.OpenComponent<ImgComp>(32);
        // If storageAddress is unusable, ImgComp is given the empty-product image as a fallback.
        row.AddComponentParameter(33, "ImgUrl", item.storageAddress);
        row.AddComponentParameter(34, "ImgDefUrl", "/images/empty/product_image_empty.png");
        row.AddComponentParameter(35, "Alt", "");
        row.CloseComponent();
        row.CloseElement();
        row.AddMarkupContent(36, "\n");

        row.OpenElement(37, "div");
        row.AddAttribute(38, "class", "b-product-item__content");
        row.AddAttribute(39, Scope);

        row.OpenElement(40, "div");
        row.AddAttribute(41, "class", "d-flex align-center");
        row.AddAttribute(42, Scope);
        row.OpenElement(43, "div");
        row.AddAttribute(44, "class", "b-product-item__name");
        row.AddAttribute(45, Scope);
        row.AddContent(46, item.productName);
        row.CloseElement();
        row.AddMarkupContent(47, "\n");
        row.OpenElement(48, "div");
        row.AddAttribute(49, "class", "b-product-item__count");
        row.AddAttribute(50, Scope);
        row.AddContent(51, item.quantity);
        row.CloseElement();
        row.CloseElement();
        row.AddMarkupContent(52, "\n");

        row.OpenElement(53, "div");
        row.AddAttribute(54, "class", "d-flex justify-space-between align-center");
        row.AddAttribute(55, Scope);
        row.OpenElement(56, "div");
        row.AddAttribute(57, "class", "b-product-item__barcode");
        row.AddAttribute(58, Scope);
        row.AddContent(59, item.productNo);
        row.CloseElement();
        // The gift block appears only for a positive giftQuantity; zero hides it.
        if (item.giftQuantity > 0)
        {
            row.OpenElement(60, "div");
            row.AddAttribute(61, "class", "b-product-item__gift-field");
            row.AddAttribute(62, Scope);
            row.AddMarkupContent(63, "<label b-vkrv7ynf9o>赠送</label>\n");
            row.OpenElement(64, "span");
            row.AddAttribute(65, Scope);
            row.AddContent(66, item.giftQuantity);
            row.CloseElement();
            row.CloseElement();
        }
        row.CloseElement();

        // The batch number shows only when batchStockFlag equals 1; any other value hides it.
        if (item.batchStockFlag == 1)
        {
            row.OpenElement(67, "div");
            row.AddAttribute(68, "class", "b-product-item__batch-no-field");
            row.AddAttribute(69, "style", "margin-bottom: 0.25rem;");
            row.AddAttribute(70, Scope);
            row.AddMarkupContent(71, "<label b-vkrv7ynf9o>批号&nbsp;</label>\n");
            row.OpenElement(72, "span");
            row.AddAttribute(73, Scope);
            row.AddContent(74, item.batchNo);
            row.CloseElement();
            row.CloseElement();
        }

        row.OpenElement(75, "div");
        row.AddAttribute(76, "class", "b-product-item__detail-fields");
        row.AddAttribute(77, Scope);
        // Each call opens a region at the given sequence number, so its inner numbers 0 to 7
        // cannot clash with the row's numbers. The outer numbers 78, 86, 94 and 102 stay distinct
        // and increasing whether or not the price fields are rendered.
        BuildDetailField(row, 78, "单位", item.unitName);
        if (CanViewPrice(PriceType.WholesalePrice))
        {
            BuildDetailField(row, 86, "批发价", item.price);
        }
        BuildDetailField(row, 94, "规格", item.specName);
        if (CanViewPrice(PriceType.WholesalePrice))
        {
            BuildDetailField(row, 102, "金额", item.amount);
        }
        row.CloseElement();

        row.CloseElement();
    }

    /// <summary>
    /// Emits one label/value pair. The label goes into raw markup, and the value goes through
    /// AddContent, so a null value or a number renders as text content.
    /// </summary>
    private static void BuildDetailField(RenderTreeBuilder row, int seq, string label, object value)
    {
        // Opening a region gives the fixed numbers below their own numbering space, which lets
        // this helper be called several times in one row.
        row.OpenRegion(seq);
        row.OpenElement(0, "div");
        row.AddAttribute(1, "class", "b-product-item__detail-field");
        row.AddAttribute(2, Scope);
        row.AddMarkupContent(3, "<label class=\"b-product-item__detail-label\" b-vkrv7ynf9o>" + label + "</label>\n");
        row.OpenElement(4, "span");
        row.AddAttribute(5, "class", "b-product-item__detail-value");
        row.AddAttribute(6, Scope);
        row.AddContent(7, value);
        row.CloseElement();
        row.CloseElement();
        row.CloseRegion();
    }
}
