/*
 * Shows one wholesale return ticket, loaded by the route's ticket id, and lets the user change
 * item quantities, save, audit or delete it while its status is Create. On initialization the page
 * loads settings first, then the ticket and its items through WholesaleReturnService, filling
 * SelectedItems and the displayed list SelectedItemsForShow. The render tree has a header card, a
 * search box, the item list and a footer. Which buttons, fields and totals appear depends on
 * Ticket.status and on whether batch prices may be viewed. Quantity edits reach InputQuantity
 * either from an inline stepper or from a popup, and adding items opens a product popup followed
 * by Query.
 */
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn;

/// <summary>
/// 批发退货单详情页
/// </summary>
[Route("/wholesale/return/detail/{ticketId:long}")]
[Layout(typeof(NormalLayout))]
public class WholesaleReturnDetailPage : BaseWholesaleTicketDetail<WholesaleReturnExtendVModel>
{
    /// <summary>
    /// Scope attribute name, added without a value to the elements and hand-written markup this
    /// page renders, so styles keyed on the same attribute match them.
    /// </summary>
    private const string CssScope = "b-p1ha2m56ct";

    /// <summary>
    /// Service used for loading, deleting, auditing and submitting wholesale return tickets. It is
    /// set by injection before OnInitializedAsync runs.
    /// </summary>
    [Inject]
    public WholesaleReturnService WholesaleReturnService { get; set; }

    /// <summary>
    /// id
    /// </summary>
    [Parameter]
    [EditorRequired]
    public long TicketId { get; set; }

    /// <summary>
    /// Settings are loaded before the ticket, so Setting is available to the popups and to
    /// RightFragment. IsLoadSuccess takes whatever InvokeInLoading returns for the whole load
    /// block.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        IsLoadSuccess = await InvokeInLoading(async () =>
        {
            //查询单据的配置
            await LoadSetting();

            // One call returns both the ticket header and its item lines. TicketId comes from the
            // route segment constrained to long.
            var vModel = await WholesaleReturnService.WholesaleReturnFullGet(TicketId);
            Ticket = vModel.ticket;
            SelectedItems = vModel.ConvertToProdcut();
            // The list component renders SelectedItemsForShow, while the footer totals always sum
            // SelectedItems. The two lists are kept apart, and here the shown list starts with
            // every loaded item.
            SelectedItemsForShow.AddRange(SelectedItems);
        });

        // Runs only after the ticket and items have been assigned above.
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// 选择商品
    /// </summary>
    async Task SelectProduct()
    {
        // Passes the current ticket, settings and selected items as popup parameters by name. The
        // bool result is not used, and Query runs once the popup call completes.
        await OverlayCompService.ShowPopupAsync<WholesaleReturnProductListOverlayPage, bool>(new()
        {
            { "Ticket", Ticket },
            { "Setting", Setting },
            { "SelectedItems", SelectedItems }
        });

        //重新查询数据
        await Query();
    }

    /// <summary>
    /// 展示商品数量弹出层
    /// </summary>
    async Task ShowProductQuantityPopup(WholesaleTicketProductVModel item)
    {
        //如果单据已过账 不允许修改
        if (Ticket.status == TicketAuditStatus.Checked)
            return;

        // The popup gets the result of DeepCloneByEmit rather than the row itself. The edited item
        // only comes back through the OnSubmit delegate, which hands it to InputQuantity. Only
        // Checked tickets are blocked by the guard above, so every other status reaches this
        // popup.
        await OverlayCompService.ShowPopupAsync<WholesaleReturnProductQuantityPopup>(new()
        {
            { "Current", item.DeepCloneByEmit() },
            { "Setting", Setting },
            { "OnSubmit", async (WholesaleTicketProductVModel newItem) => await InputQuantity(newItem) }
        });
    }

    /// <summary>
    /// 删除单据
    /// </summary>
    async Task Delete()
    {
        // Passes InvokeInLoading the delete call, a follow-up that shows a message and navigates
        // back, a prompt text and DialogType.Warn.
        await InvokeInLoading(async () =>
        {
            // Deletes by the route's TicketId, not by Ticket.id.
            await WholesaleReturnService.WholesaleReturnDelete(TicketId);

        }, async () =>
        {
            await ShowInfo("删除成功");
            // Leaves the page after deletion, since the ticket shown no longer exists.
            await GoBack();
        }, "是否确定删除该单据？", "", DialogType.Warn);
    }

    /// <summary>
    /// 审核
    /// </summary>
    async Task Audit()
    {
        // Same pattern as Delete: a service call, a follow-up, and a prompt text, but with the
        // default dialog type.
        await InvokeInLoading(async () =>
        {
            // Audits the ticket named in the route, with whatever was last saved on the server.
            // Unsaved local quantity changes are not passed here.
            await WholesaleReturnService.WholesaleReturnAudit(TicketId);

        }, async () =>
        {
            await ShowInfo("审核成功");
            // Leaves the page after auditing, so the page is never re-rendered in Checked state
            // from this action.
            await GoBack();
        }, "是否确定审核？");
    }

    /// <summary>
    /// 提交保存单据
    /// </summary>
    async Task Submit()
    {
        // Declared outside both delegates so the follow-up can read the value the first delegate
        // assigns. If the submit throws or returns null, ticket stays null and the follow-up does
        // nothing.
        BaseTicketVModel ticket = null;
        await InvokeInLoading(async () =>
        {
            // Runs before the service call so its checks happen before any data is sent.
            CheckSubmitData();

            // Sends the edited header and the full SelectedItems list, not the possibly narrower
            // SelectedItemsForShow.
            ticket = await WholesaleReturnService.WholesaleReturnSubmit(Ticket, SelectedItems);

        }, async () =>
        {
            if (ticket != null)
            {
                // Hands InvokeAfterTicketSuccess a message, the returned ticket number, a delegate
                // that audits the saved ticket, and a delegate that only goes back.
                await InvokeAfterTicketSuccess("批发退货单保存成功", ticket.ticketNo,
                    async () => await InvokeInLoading(async () =>
                    {
                        // Uses the id from the submit result rather than the route's TicketId, so
                        // the audit targets the ticket just returned by the save.
                        await WholesaleReturnService.WholesaleReturnAudit(ticket.ticketId);

                    }, async () =>
                    {
                        await ShowInfo("审核成功");
                        await GoBack();
                    }, "", "", DialogType.CommonConfirm, null, true, false),
                    async () => await GoBack());
            }
        });
    }

    /// <summary>
    /// Each Open or Add call carries a fixed sequence number that Blazor uses to match nodes
    /// between renders. Numbers only need to stay constant and unique within one builder callback,
    /// which is why FormItem and the summaries restart at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-od-page b-od-page--wholesale");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-od-page__header");
        builder.AddAttribute(5, CssScope);
        builder.OpenComponent<NavBarComp>(6);
        builder.AddComponentParameter(7, "Class", "b-od-page__navbar");
        builder.AddComponentParameter(8, "Title", "批发退货详情");
        builder.AddComponentParameter(9, "BackUrl", "wholesale/return/list");
        // Keeps a reference to the rendered navigation bar in RefNavBarComp once the component is
        // created.
        builder.AddComponentReferenceCapture(10, value => RefNavBarComp = (NavBarComp)value);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "b-od-page__content");
        builder.AddAttribute(13, CssScope);

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "b-oi-card");
        builder.AddAttribute(16, CssScope);
        builder.OpenElement(17, "ul");
        builder.AddAttribute(18, "class", "b-oi-card__list");
        builder.AddAttribute(19, CssScope);
        builder.AddContent(20, FormItem("单号", Ticket.no, "b-oi-card__value--bold"));
        builder.AddContent(21, FormItem("客户", Ticket.customerName));
        builder.AddContent(22, FormItem("退货仓库", Ticket.warehouseName));
        builder.AddContent(23, FormItem("引用单号", Ticket.orderNo));
        // Picks the value style from the status: Create gets the danger class, Checked gets the
        // success class, and any other status gets an empty class.
        builder.AddContent(24, FormItem("审核状态", BusinessDefData.GetAuditStatusName(Ticket.status), Ticket.status switch
        {
            TicketAuditStatus.Create => "b-oi-card__value--danger",
            TicketAuditStatus.Checked => "b-oi-card__value--success",
            _ => ""
        }));
        builder.AddContent(25, FormItem("备注", Ticket.description));
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<SearchComp>(26);
        builder.AddComponentParameter(27, "Class", "b-od-page__search");
        builder.AddComponentParameter(28, "Icon", TextInputIcon.Search);
        builder.AddComponentParameter(29, "Placeholder", "商品名称、条码、助记码");
        // RightFragment returns null unless the ticket is in Create status and settings allow
        // modifying return items, so the search box shows no extra button in other cases.
        builder.AddComponentParameter(30, "RightFragment", RightFragment());
        // Created with this page as receiver, so the page re-renders after Search completes.
        builder.AddComponentParameter(31, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
        builder.AddComponentParameter(32, "ShowScan", true);
        builder.CloseComponent();

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "b-od-page__product-card");
        builder.AddAttribute(35, CssScope);
        builder.OpenComponent<ListComp<WholesaleTicketProductVModel>>(36);
        // Binds the shown list, not SelectedItems, so the list can display fewer rows than the
        // totals count.
        builder.AddComponentParameter(37, "Data", SelectedItemsForShow);
        builder.AddComponentParameter(38, "Class", "b-od-page__product-list");
        builder.AddComponentParameter(39, "ItemClass", "b-product-item b-product-item--wholesale-detail");
        // Row taps open the quantity popup, which itself returns early for Checked tickets.
        builder.AddComponentParameter(40, "OnChangedItem", new Func<WholesaleTicketProductVModel, Task>(item => ShowProductQuantityPopup(item)));
        // The cast gives the lambda a delegate type. AddComponentParameter takes an object, and a
        // bare lambda cannot convert to object.
        builder.AddComponentParameter(41, "ItemTemplate", (RenderFragment<WholesaleTicketProductVModel>)(item => itemBuilder =>
        {
            itemBuilder.OpenComponent<ListItemTemplate<WholesaleTicketProductVModel>>(42);
            itemBuilder.AddComponentParameter(43, "Item", item);
            itemBuilder.AddComponentParameter(44, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenElement(45, "div");
                contentBuilder.AddAttribute(46, "class", "b-product-item__thumb");
                contentBuilder.AddAttribute(47, CssScope);
                contentBuilder.OpenElement(48, "div");
                contentBuilder.AddAttribute(49, "class", "b-product-item__image");
                contentBuilder.AddAttribute(50, CssScope);
                contentBuilder.OpenComponent<ImgComp>(51);
                contentBuilder.AddComponentParameter(52, "ImgUrl", item.storageAddress);
                contentBuilder.AddComponentParameter(53, "ImgDefUrl", "/images/empty/product_image_empty.png");
                contentBuilder.AddComponentParameter(54, "Alt", "");
                contentBuilder.CloseComponent();
                contentBuilder.CloseElement();
                contentBuilder.OpenElement(55, "div");
                contentBuilder.AddAttribute(56, "class", "b-product-item__stock");
                contentBuilder.AddAttribute(57, CssScope);
                // Raw markup is inserted as-is, so the trailing space separates the label from the
                // stock number.
                contentBuilder.AddMarkupContent(58, "库存 ");
                contentBuilder.AddContent(59, item.warehouseStock);
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();

                contentBuilder.OpenElement(60, "div");
                contentBuilder.AddAttribute(61, "class", "b-product-item__content");
                contentBuilder.AddAttribute(62, CssScope);

                contentBuilder.OpenElement(63, "div");
                contentBuilder.AddAttribute(64, "class", "d-flex align-center");
                contentBuilder.AddAttribute(65, CssScope);
                contentBuilder.OpenElement(66, "div");
                contentBuilder.AddAttribute(67, "class", "b-product-item__name");
                contentBuilder.AddAttribute(68, CssScope);
                contentBuilder.AddContent(69, item.productName);
                contentBuilder.CloseElement();
                // Quantity appears as plain text only for Checked tickets. Create tickets show the
                // stepper further down instead, and any other status shows neither.
                if (Ticket.status == TicketAuditStatus.Checked)
                {
                    contentBuilder.OpenElement(70, "div");
                    contentBuilder.AddAttribute(71, "class", "b-product-item__count");
                    contentBuilder.AddAttribute(72, CssScope);
                    contentBuilder.AddContent(73, item.quantity);
                    contentBuilder.CloseElement();
                }
                contentBuilder.CloseElement();

                contentBuilder.OpenElement(74, "div");
                contentBuilder.AddAttribute(75, "class", "d-flex align-center");
                contentBuilder.AddAttribute(76, CssScope);
                contentBuilder.OpenElement(77, "div");
                contentBuilder.AddAttribute(78, "class", "b-product-item__barcode");
                contentBuilder.AddAttribute(79, CssScope);
                contentBuilder.AddContent(80, item.productNo);
                contentBuilder.CloseElement();
                // The unit label follows the same Checked rule as the quantity text. For Create
                // tickets the unit is shown beside the stepper.
                if (Ticket.status == TicketAuditStatus.Checked)
                {
                    contentBuilder.OpenElement(81, "div");
                    contentBuilder.AddAttribute(82, "class", "b-product-item__unit-field");
                    contentBuilder.AddAttribute(83, CssScope);
                    // Markup content bypasses the builder's attributes, so the scope attribute is
                    // written into the label string by hand for scoped styles to reach it.
                    contentBuilder.AddMarkupContent(84, $"<label {CssScope}>单位：</label> ");
                    contentBuilder.OpenElement(85, "span");
                    contentBuilder.AddAttribute(86, CssScope);
                    contentBuilder.AddContent(87, item.unitName);
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                }
                contentBuilder.OpenElement(88, "div");
                contentBuilder.AddAttribute(89, "class", "b-product-item__spec-field");
                contentBuilder.AddAttribute(90, CssScope);
                contentBuilder.AddMarkupContent(91, $"<label {CssScope}>规格：</label> ");
                contentBuilder.OpenElement(92, "span");
                contentBuilder.AddAttribute(93, CssScope);
                contentBuilder.AddContent(94, item.specName);
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();

                contentBuilder.OpenElement(95, "div");
                contentBuilder.AddAttribute(96, "class", "d-flex align-center mt-auto");
                contentBuilder.AddAttribute(97, CssScope);
                // Price and amount appear only when batch prices may be viewed. The same check
                // gates the amount in both footer summaries.
                if (CanViewPrice(PriceType.BatchPrice))
                {
                    contentBuilder.OpenElement(98, "div");
                    contentBuilder.AddAttribute(99, "class", "b-product-item__price-field");
                    contentBuilder.AddAttribute(100, CssScope);
                    contentBuilder.AddMarkupContent(101, $"<label {CssScope}>批发价</label> ");
                    contentBuilder.OpenElement(102, "span");
                    contentBuilder.AddAttribute(103, CssScope);
                    contentBuilder.AddContent(104, item.price);
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                    contentBuilder.OpenElement(105, "div");
                    contentBuilder.AddAttribute(106, "class", "b-product-item__amount-field");
                    contentBuilder.AddAttribute(107, CssScope);
                    contentBuilder.AddMarkupContent(108, $"<label {CssScope}>金额</label> ");
                    contentBuilder.OpenElement(109, "span");
                    contentBuilder.AddAttribute(110, CssScope);
                    contentBuilder.AddContent(111, item.amount);
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                }
                contentBuilder.CloseElement();

                contentBuilder.OpenElement(112, "div");
                contentBuilder.AddAttribute(113, "class", "d-flex align-center");
                contentBuilder.AddAttribute(114, "style", "margin-top: 0.5rem;");
                contentBuilder.AddAttribute(115, CssScope);
                contentBuilder.OpenElement(116, "div");
                contentBuilder.AddAttribute(117, "class", "b-product-item__qty-field");
                contentBuilder.AddAttribute(118, CssScope);
                contentBuilder.AddMarkupContent(119, $"<label {CssScope}>箱数</label> ");
                contentBuilder.OpenElement(120, "span");
                contentBuilder.AddAttribute(121, CssScope);
                // Shows the row's qty and giftQuantity fields as stored. Neither is edited on this
                // page.
                contentBuilder.AddContent(122, item.qty);
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();
                contentBuilder.OpenElement(123, "div");
                contentBuilder.AddAttribute(124, "class", "b-product-item__gift-field");
                contentBuilder.AddAttribute(125, CssScope);
                contentBuilder.AddMarkupContent(126, $"<label {CssScope}>赠送</label> ");
                contentBuilder.OpenElement(127, "span");
                contentBuilder.AddAttribute(128, CssScope);
                contentBuilder.AddContent(129, item.giftQuantity);
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();
                // The editable stepper exists only while the ticket is in Create status.
                if (Ticket.status == TicketAuditStatus.Create)
                {
                    contentBuilder.OpenComponent<StepperComp>(130);
                    contentBuilder.AddComponentParameter(131, "Class", "b-product-item__stepper");
                    contentBuilder.AddComponentParameter(132, "Format", NumberInputFormat.Decimal4);
                    // Passes 0 as the stepper's minimum, with Decimal4 format, as a nullable
                    // decimal.
                    contentBuilder.AddComponentParameter(133, "Min", (decimal?)0m);
                    contentBuilder.AddComponentParameter(134, "Value", item.quantity);
                    // Unlike the popup path, this writes straight into the row shared with
                    // SelectedItems before calling InputQuantity. The receiver argument makes the
                    // page re-render after the callback.
                    contentBuilder.AddComponentParameter(135, "ValueChanged", EventCallback.Factory.Create<decimal>(this, async (decimal value) =>
                    {
                        item.quantity = value;
                        await InputQuantity(item);
                    }));
                    contentBuilder.CloseComponent();
                    contentBuilder.OpenElement(136, "div");
                    contentBuilder.AddAttribute(137, "class", "b-product-item__unit");
                    contentBuilder.AddAttribute(138, CssScope);
                    contentBuilder.AddContent(139, item.unitName);
                    contentBuilder.CloseElement();
                }
                contentBuilder.CloseElement();

                contentBuilder.CloseElement();
            }));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(140, "div");
        builder.AddAttribute(141, "class", "b-od-page__footer");
        builder.AddAttribute(142, "style", "box-shadow: none;");
        builder.AddAttribute(143, CssScope);
        // No footer content renders until the ticket has a positive id. Create status gets totals
        // plus delete, save and audit buttons, and every other status gets totals only.
        if (Ticket.id > 0)
        {
            if (Ticket.status == TicketAuditStatus.Create)
            {
                builder.AddContent(144, SummaryWithButton);
                builder.OpenElement(145, "div");
                builder.AddAttribute(146, "class", "m-action-bar b-od-page__action-bar");
                builder.AddAttribute(147, CssScope);
                builder.OpenElement(148, "button");
                builder.AddAttribute(149, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                // Each button's handler is wrapped with this page as receiver, so the page
                // re-renders when the handler's task finishes.
                builder.AddAttribute(150, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Delete));
                builder.AddAttribute(151, CssScope);
                builder.AddContent(152, "删除");
                builder.CloseElement();
                builder.OpenElement(153, "button");
                builder.AddAttribute(154, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                // Save and Delete share the cancel styling, and only Audit uses the confirm style.
                builder.AddAttribute(155, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                builder.AddAttribute(156, CssScope);
                builder.AddContent(157, "保存");
                builder.CloseElement();
                builder.OpenElement(158, "button");
                builder.AddAttribute(159, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                builder.AddAttribute(160, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Audit));
                builder.AddAttribute(161, CssScope);
                builder.AddContent(162, "审核");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.AddContent(163, SummaryWithNoButton);
            }
        }
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// 继续选货
    /// </summary>
    RenderFragment RightFragment()
    {
        //如果是草稿状态  且允许修改退货商品
        if (Ticket.status == TicketAuditStatus.Create && Setting.CanModifyReturnItem)
        {
            // Builds its own fragment, so sequence numbers start again at 0.
            return builder =>
            {
                builder.OpenElement(0, "button");
                builder.AddAttribute(1, "class", "b-od-page__edit-btn");
                builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
                builder.AddAttribute(3, CssScope);
                builder.AddContent(4, "继续选货");
                builder.CloseElement();
            };
        }
        // A null fragment here means SearchComp receives no right-side content.
        return null;
    }

    /// <summary>
    /// 表单行模板
    /// </summary>
    RenderFragment FormItem(string title, string value, string className = "") => builder =>
    {
        // Writes one label and value pair as a list item inside the header card's ul.
        builder.OpenElement(0, "li");
        builder.AddAttribute(1, "class", "b-oi-card__item");
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-oi-card__label");
        builder.AddAttribute(5, CssScope);
        builder.AddContent(6, title);
        builder.CloseElement();
        builder.OpenElement(7, "div");
        // The extra class is appended after a space. With the default empty string the result is
        // "b-oi-card__value " with a trailing space, and with "b-oi-card__value--bold" it is
        // "b-oi-card__value b-oi-card__value--bold".
        builder.AddAttribute(8, "class", "b-oi-card__value " + className);
        builder.AddAttribute(9, CssScope);
        builder.AddContent(10, value);
        builder.CloseElement();
        builder.CloseElement();
    };

    /// <summary>
    /// 待审核状态的底部组件
    /// </summary>
    RenderFragment SummaryWithButton => builder =>
    {
        // The footer summary for Create tickets, placed before the action bar.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "m-prompt");
        builder.AddAttribute(2, CssScope);
        builder.AddMarkupContent(3, $"<span class=\"m-prompt__text\" {CssScope}>合计数量</span> ");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "m-prompt__count");
        builder.AddAttribute(6, CssScope);
        // Total count adds gift quantities to quantities over SelectedItems. For example, rows
        // with quantity 3 and gift 1 plus quantity 2 and gift 0 give 6.
        builder.AddContent(7, SelectedItems.Sum(o => o.quantity + o.giftQuantity));
        builder.CloseElement();
        if (CanViewPrice(PriceType.BatchPrice))
        {
            builder.AddMarkupContent(8, $"<span class=\"m-prompt__text\" {CssScope}>，金额</span> ");
            builder.OpenElement(9, "span");
            builder.AddAttribute(10, "class", "m-prompt__amount");
            builder.AddAttribute(11, CssScope);
            // The amount is summed from each row's amount field, so gifts affect it only as far as
            // they already affect amount.
            builder.AddContent(12, SelectedItems.Sum(o => o.amount));
            builder.CloseElement();
        }
        builder.CloseElement();
    };

    /// <summary>
    /// 已审核状态的底部组件
    /// </summary>
    RenderFragment SummaryWithNoButton => builder =>
    {
        // The footer summary for every non-Create ticket with a positive id. It has the same
        // figures as SummaryWithButton, wrapped in the total-bar styles.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "m-total-bar b-od-page__total-bar");
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "m-total-bar__total");
        builder.AddAttribute(5, CssScope);
        builder.AddMarkupContent(6, $"<span class=\"m-total-bar__text\" {CssScope}>合计数量</span> ");
        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "class", "m-total-bar__count");
        builder.AddAttribute(9, CssScope);
        // Uses the same count rule as SummaryWithButton: quantity plus giftQuantity over all
        // SelectedItems, regardless of any narrower shown list.
        builder.AddContent(10, SelectedItems.Sum(o => o.quantity + o.giftQuantity));
        builder.CloseElement();
        if (CanViewPrice(PriceType.BatchPrice))
        {
            builder.AddMarkupContent(11, $"<span class=\"m-total-bar__text\" {CssScope}>，金额</span> ");
            builder.OpenElement(12, "span");
            builder.AddAttribute(13, "class", "m-total-bar__amount");
            builder.AddAttribute(14, CssScope);
            // Shown only under the batch-price check that also gates prices in the item rows.
            builder.AddContent(15, SelectedItems.Sum(o => o.amount));
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    };
}
