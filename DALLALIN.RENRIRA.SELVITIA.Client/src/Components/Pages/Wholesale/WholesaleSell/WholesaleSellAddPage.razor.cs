/*
 * Builds a hand-rendered Blazor page for starting a wholesale sell ticket, with pickers for
 * customer, salesman, warehouse, source order and deliverer, plus a confirm button. Each picker
 * writes its choice into the inherited Ticket, through a callback or a SelectedValueChanged
 * handler, and the next render passes those values back as SelectedValue. Choosing an order loads
 * its full record, copies its header into Ticket and turns it into the product list held in
 * SelectedItems; clearing the order resets those fields. Confirming checks Ticket against Setting,
 * then opens one of two product overlays that receive Ticket, Setting and SelectedItems.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell;

[Layout(typeof(NormalLayout))]
[Route("/wholesale/sell/add")]
public class WholesaleSellAddPage : BaseAddWholesaleTicket<WholesaleSellVModel>
{
    /// <summary>
    /// Full record of the chosen order; null until an order is picked and set back to null when the
    /// order is cleared.
    /// </summary>
    private WholesaleOrderFullVModel FullOrder;
    /// <summary>
    /// The one list instance handed to the product overlays; the clear branch empties it in place,
    /// and an order choice replaces it with a new list.
    /// </summary>
    private List<WholesaleTicketProductVModel> SelectedItems = new List<WholesaleTicketProductVModel>();
    /// <summary>
    /// Copies the customer's id, code, deal organisation and worker number into Ticket, so choosing
    /// a customer also fills in the store and salesman.
    /// </summary>
    private Task FillInCustomer(CustomerExtendVModel customer)
    { 
        Ticket.customerId = customer.id;
        Ticket.customerNo = customer.code;
        Ticket.storeId = customer.dealOrganize;
        Ticket.salesman = customer.workerNo;
        StateHasChanged();
        return Task.CompletedTask;
    }
    /// <summary>
    /// Receives the picked order as a key/value row whose "id" entry identifies it, or null when
    /// the selection is cleared.
    /// </summary>
    private async Task OnChangedItem(Dictionary<string, object> order)
    {
        if (order != null)
        {
            // Two delegates go to Invoke: the first loads data and the second copies it into
            // Ticket, so the second depends on FullOrder having been set by the first.
            await Invoke(async () =>
            {
                var fullOrder = await WholesaleOrderService.WholesaleOrderFullGet(order.GetValueOrDefault("id").ToLong());
                FullOrder = fullOrder;
                // The order lines become the preset product selection; the true flag is passed to
                // ConvertToProdcut as is.
                SelectedItems = FullOrder.ConvertToProdcut(true);
            }, () =>
            {
                // The order header overrides any customer, salesman, store and warehouse chosen
                // earlier, so the ticket always matches the order it came from.
                Ticket.orderId = FullOrder.ticket.id;
                Ticket.orderNo = FullOrder.ticket.no;
                Ticket.customerId = FullOrder.ticket.customerId;
                Ticket.customerNo = FullOrder.ticket.customerNo;
                Ticket.salesman = FullOrder.ticket.salesman;
                Ticket.storeId = FullOrder.ticket.storeId;
                Ticket.storeNo = FullOrder.ticket.storeNo;
                Ticket.warehouseId = FullOrder.ticket.warehouseId;
                Ticket.warehouseNo = FullOrder.ticket.warehouseNo;
                StateHasChanged();
                return Task.CompletedTask;
            });
        }
        else
        {
            // Clearing the order also clears the customer, salesman, store and warehouse, not just
            // the order fields, so every one of them has to be chosen again.
            FullOrder = null;
            SelectedItems.Clear();

            Ticket.orderId = 0;
            Ticket.orderNo = string.Empty;
            Ticket.customerId = 0;
            Ticket.customerNo = string.Empty;
            Ticket.salesman = string.Empty;
            Ticket.storeId = 0;
            Ticket.storeNo = string.Empty;
            Ticket.warehouseId = 0;
            Ticket.warehouseNo = string.Empty;
            StateHasChanged();
        }
    }
    /// <summary>
    /// 选择产品
    /// </summary>
    private async Task SelectProduct()
    {
        // The first delegate only validates; each check gives ThrowMsgExIF a condition and a
        // message, and the overlay is opened by the second delegate.
        await Invoke(() =>
        {
            // When Setting forbids changing sell items, a ticket with no order (orderId 0) is
            // rejected before the customer, salesman and warehouse checks run.
            this.ThrowMsgExIF(!Setting.CanModifySellItem && Ticket.orderId == 0, "当前设置要求按订单做批发销售单");
            this.ThrowMsgExIF(Ticket.customerId == 0, "请选择客户");
            // A salesman is checked only when Setting.RequiredSaleman is on; an empty string
            // counts as missing.
            this.ThrowMsgExIF(Setting.RequiredSaleman && Ticket.salesman.IsNullOrEmpty(), "请选择业务员");
            this.ThrowMsgExIF(Ticket.warehouseId == 0, "请选择仓库");
            return Task.CompletedTask;
        }, async () =>
        {
            // With no order, or when items may be changed, the product list overlay opens; only an
            // order-based ticket with locked items gets the shopping-cart overlay, which works
            // from the order's lines in SelectedItems.
            if (Ticket.orderId == 0 || Setting.CanModifySellItem)
                await OverlayCompService.ShowPopupAsync<WholesaleSellProductListOverlayPage>(new()
                {
                    { "Ticket", Ticket },
                    { "Setting", Setting }
                    ,{ "SelectedItems", SelectedItems }
                });
            else
                await OverlayCompService.ShowPopupAsync<WholesaleSellProductShopCartOverlayPage>(new()
                {
                    { "Ticket", Ticket },
                    { "Setting", Setting }
                    ,{ "SelectedItems", SelectedItems }
                });
        });
    }

    /// <summary>
    /// Renders header, fields and footer directly; sequence numbers are fixed literals that Blazor
    /// uses to diff renders, so each must stay unique and keep its place when the layout is edited.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-oa-page");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "b-oa-page__header");
        builder.OpenComponent<NavBarComp>(4);
        builder.AddComponentParameter(5, "Title", "新建批发销售单");
        builder.AddComponentParameter(6, "BackUrl", "wholesale/sell/list");
        // Keeps a reference to the nav bar in RefNavBarComp, a member not declared in this class.
        builder.AddComponentReferenceCapture(7, value => RefNavBarComp = (NavBarComp)value);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "b-oa-page__content");

        builder.OpenComponent<FieldComp>(10);
        builder.AddComponentParameter(11, "Label", "选择客户");
        builder.AddComponentParameter(12, "Required", true);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectCustomerComp>(14);
            child.AddComponentParameter(15, "Required", true);
            // The customer picker reports choices only through FillInCustomer, which calls
            // StateHasChanged so the new customerId shows up here and in the order picker.
            child.AddComponentParameter(16, "SelectedValue", Ticket.customerId);
            child.AddComponentParameter(17, "OnChangedItem", (Func<CustomerExtendVModel, Task>)FillInCustomer);
            child.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FieldComp>(18);
        builder.AddComponentParameter(19, "Label", "业务员");
        builder.AddComponentParameter(20, "Required", Setting.RequiredSaleman);
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectWorkerByNoComp>(22);
            // The worker type here (5) and in the deliverer picker (6) is passed through
            // unchanged, together with a separate query method for each picker.
            child.AddComponentParameter(23, "WorkerType", 5);
            child.AddComponentParameter(24, "Required", Setting.RequiredSaleman);
            child.AddComponentParameter(25, "OnQueryData", (Func<string, Task<List<WorkerVModel>>>)SalesmanForWholesale);
            child.AddComponentParameter(26, "SelectedValue", Ticket.salesman);
            // Writes the picked salesman number straight into Ticket; the same field is also set
            // by FillInCustomer and by an order choice.
            child.AddComponentParameter(27, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, value => { Ticket.salesman = value; }));
            child.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FieldComp>(28);
        builder.AddComponentParameter(29, "Label", "选择仓库");
        builder.AddComponentParameter(30, "Required", true);
        builder.AddAttribute(31, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectWarehouseComp>(32);
            child.AddComponentParameter(33, "Required", true);
            // FillInWarehouse and SelectedValueChanged both receive the warehouse choice; only the
            // second sets Ticket.warehouseId here.
            child.AddComponentParameter(34, "OnChangedItem", (Func<WarehouseVModel, Task>)FillInWarehouse);
            child.AddComponentParameter(35, "OnQueryData", (Func<string, Task<List<WarehouseVModel>>>)QueryWarehouse);
            child.AddComponentParameter(36, "SelectedValue", Ticket.warehouseId);
            child.AddComponentParameter(37, "SelectedValueChanged", EventCallback.Factory.Create<long>(this, value => { Ticket.warehouseId = value; }));
            child.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FieldComp>(38);
        builder.AddComponentParameter(39, "Label", "按订单销售");
        // The order field is marked required exactly when Setting.CanModifySellItem is false,
        // matching the first check in SelectProduct.
        builder.AddComponentParameter(40, "Required", !Setting.CanModifySellItem);
        builder.AddAttribute(41, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectWholesaleOrderComp>(42);
            child.AddComponentParameter(43, "Required", !Setting.CanModifySellItem);
            // Passing the current customerId ties the order picker to the chosen customer.
            child.AddComponentParameter(44, "CustomerId", Ticket.customerId);
            child.AddComponentParameter(45, "SelectedValue", Ticket.orderId);
            child.AddComponentParameter(46, "OnChangedItem", (Func<Dictionary<string, object>, Task>)OnChangedItem);
            child.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FieldComp>(47);
        builder.AddComponentParameter(48, "Label", "配送员");
        builder.AddAttribute(49, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectWorkerByNoComp>(50);
            child.AddComponentParameter(51, "WorkerType", 6);
            child.AddComponentParameter(52, "OnQueryData", (Func<string, Task<List<WorkerVModel>>>)DeliverForWholesale);
            child.AddComponentParameter(53, "SelectedValue", Ticket.deliverWorker);
            child.AddComponentParameter(54, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, value => { Ticket.deliverWorker = value; }));
            child.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(55, "div");
        builder.AddAttribute(56, "class", "b-oa-page__footer");
        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "m-action-bar");
        builder.OpenElement(59, "button");
        builder.AddAttribute(60, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The confirm button does not save anything; it runs SelectProduct's checks and opens the
        // product overlay.
        builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
        builder.AddContent(62, "确定");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
