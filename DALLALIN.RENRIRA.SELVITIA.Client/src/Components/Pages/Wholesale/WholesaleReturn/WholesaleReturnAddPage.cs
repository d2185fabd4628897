/*
 * Builds the page for creating a wholesale return ticket. The user picks a customer, salesman,
 * return warehouse, an optional reference sell order and a remark, and each choice is written
 * straight into the inherited Ticket. Choosing a sell order fetches its full details, copies its
 * header onto Ticket and turns its lines into SelectedItems; clearing the order resets those
 * header fields and empties the list. The confirm button runs SelectProduct, which checks the
 * header against the Setting flags and then passes Ticket, Setting and SelectedItems to one of two
 * product overlays, so the header must be filled before products are chosen.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn;

/// <summary>
/// 批发退货单新增
/// </summary>
[Layout(typeof(NormalLayout))]
[Route("/wholesale/return/add")]
public class WholesaleReturnAddPage : BaseAddWholesaleTicket<WholesaleReturnVModel>
{
    /// <summary>
    /// Added as a valueless attribute to every element rendered here so that styles scoped to the
    /// same identifier match them; every element must carry the same string.
    /// </summary>
    private const string ScopeAttribute = "b-oh6ehmjxxy";

    [Inject] public WholesaleSellService WholesaleSellService { get; set; }

    /// <summary>
    /// Product lines handed to the product overlay. Each order choice replaces this with a new
    /// list, and clearing the order empties the existing list in place.
    /// </summary>
    private List<WholesaleTicketProductVModel> SelectedItems = new();
    /// <summary>
    /// Details of the referenced sell order. It is null until an order is chosen and becomes null
    /// again after the order is cleared.
    /// </summary>
    private WholesaleSellFullVModel FullOrder;

    /// <summary>
    /// Callback from the customer picker. It copies the customer's id and code, takes dealOrganize
    /// as the store id and workerNo as the salesman, then re-renders. It sets no storeNo and leaves
    /// the order fields as they are.
    /// </summary>
    Task FillInCustomer(CustomerExtendVModel customer)
    {
        Ticket.customerId = customer.id;
        Ticket.customerNo = customer.code;
        Ticket.storeId = customer.dealOrganize;
        Ticket.salesman = customer.workerNo;
        StateHasChanged();
        return Task.CompletedTask;
    }

    /// <summary>
    /// 选择要参照的订单
    /// </summary>
    private async Task OnChangedItem(Dictionary<string, object> order)
    {
        // A null order means the selection was cleared. The order, customer, salesman, store and
        // warehouse fields all go back to 0 or empty strings, so the user must choose the customer
        // and warehouse again.
        if (order == null)
        {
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
            return;
        }

        // The first delegate fetches the order and rebuilds the product list. The second reads
        // FullOrder, so it relies on the first having set it.
        await Invoke(async () =>
        {
            // 根据所选订单，拉取订单详情
            var data = await WholesaleSellService.WholesaleSellFullGet(order.GetValueOrDefault("id").ToLong());
            FullOrder = data;
            SelectedItems = FullOrder.ConvertToProdcut(true);
        }, async () =>
        {
            // Copies the order header onto the ticket, overwriting any customer, salesman, store
            // or warehouse chosen earlier.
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
            await Task.CompletedTask;
        });
    }

    /// <summary>
    /// 选择商品
    /// </summary>
    private async Task SelectProduct()
    {
        await Invoke(() =>
        {
            // The checks run in this order: an order reference when settings forbid editing return
            // items, then the customer, then the salesman when one is required, then the
            // warehouse. Each check is paired with its prompt message.
            ThrowMsgExIF(!Setting.CanModifyReturnItem && Ticket.orderId == 0, "当前设置要求按销售单做批发退货单");
            ThrowMsgExIF(Ticket.customerId == 0, "请选择客户");
            ThrowMsgExIF(Setting.RequiredSaleman && Ticket.salesman.IsNullOrEmpty(), "请选择业务员");
            ThrowMsgExIF(Ticket.warehouseId == 0, "请选择仓库");
            return Task.CompletedTask;
        }, async () =>
        {
            // 按订单或者手工录入
            if (Ticket.orderId == 0 || Setting.CanModifyReturnItem)
                await OverlayCompService.ShowPopupAsync<WholesaleReturnProductListOverlayPage>(new Dictionary<string, object>
                {
                    { nameof(Ticket), Ticket }, { nameof(Setting), Setting }, { nameof(SelectedItems), SelectedItems },
                });
            else
                await OverlayCompService.ShowPopupAsync<WholesaleReturnProductShopCartOverlayPage>(new Dictionary<string, object>
                {
                    { nameof(Ticket), Ticket }, { nameof(Setting), Setting }, { nameof(SelectedItems), SelectedItems },
                });
        });
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are literal constants and must stay unique and fixed so the renderer
        // can match frames between renders. Gaps in the numbering are harmless.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-oa-page");
        builder.AddAttribute(2, ScopeAttribute);

        // 页头
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-oa-page__header");
        builder.AddAttribute(5, ScopeAttribute);
        builder.OpenComponent<NavBarComp>(6);
        builder.AddComponentParameter(7, "Title", "新建批发退货");
        builder.AddComponentParameter(8, "BackUrl", "wholesale/return/list");
        // After rendering, stores the nav bar instance in the inherited RefNavBarComp.
        builder.AddComponentReferenceCapture(9, value => RefNavBarComp = (NavBarComp)value);
        builder.CloseComponent();
        builder.CloseElement();

        // 内容
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "b-oa-page__content");
        builder.AddAttribute(13, ScopeAttribute);

        // 批发客户
        builder.OpenComponent<FieldComp>(14);
        builder.AddComponentParameter(15, "Label", "批发客户");
        builder.AddComponentParameter(16, "Required", true);
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectCustomerComp>(18);
            child.AddComponentParameter(19, "Required", true);
            child.AddComponentParameter(20, "SelectedValue", Ticket.customerId);
            child.AddComponentParameter(21, "OnChangedItem", new Func<CustomerExtendVModel, Task>(FillInCustomer));
            child.CloseComponent();
        }));
        builder.CloseComponent();

        // 业务员
        builder.OpenComponent<FieldComp>(23);
        builder.AddComponentParameter(24, "Label", "业务员");
        builder.AddComponentParameter(25, "Required", Setting.RequiredSaleman);
        builder.AddAttribute(26, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectWorkerByNoComp>(27);
            // The worker type value and the salesman query delegate are passed to the picker
            // unchanged.
            child.AddComponentParameter(28, "WorkerType", 5);
            child.AddComponentParameter(29, "Required", Setting.RequiredSaleman);
            child.AddComponentParameter(30, "OnQueryData", new Func<string, Task<List<WorkerVModel>>>(SalesmanForWholesale));
            child.AddComponentParameter(31, "SelectedValue", Ticket.salesman);
            // Writes the picked worker number straight into the ticket, with no check at this
            // point.
            child.AddComponentParameter(32, "SelectedValueChanged",
                EventCallback.Factory.Create<string>(this, (string value) => Ticket.salesman = value));
            child.CloseComponent();
        }));
        builder.CloseComponent();

        // 退货仓库
        builder.OpenComponent<FieldComp>(34);
        builder.AddComponentParameter(35, "Label", "退货仓库");
        builder.AddComponentParameter(36, "Required", true);
        builder.AddAttribute(37, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectWarehouseComp>(38);
            child.AddComponentParameter(39, "Required", true);
            // Both FillInWarehouse and SelectedValueChanged can update the warehouse.
            // SelectedValueChanged sets only warehouseId.
            child.AddComponentParameter(40, "OnChangedItem", new Func<WarehouseVModel, Task>(FillInWarehouse));
            child.AddComponentParameter(41, "OnQueryData", new Func<string, Task<List<WarehouseVModel>>>(QueryWarehouse));
            child.AddComponentParameter(42, "SelectedValue", Ticket.warehouseId);
            child.AddComponentParameter(43, "SelectedValueChanged",
                EventCallback.Factory.Create<long>(this, (long value) => Ticket.warehouseId = value));
            child.CloseComponent();
        }));
        builder.CloseComponent();

        // 按单退货
        builder.OpenComponent<FieldComp>(45);
        builder.AddComponentParameter(46, "Label", "按单退货");
        // The field is marked required exactly when settings forbid editing return items, matching
        // the first check in SelectProduct.
        builder.AddComponentParameter(47, "Required", !Setting.CanModifyReturnItem);
        builder.AddAttribute(48, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectWholesaleSellComp>(49);
            child.AddComponentParameter(50, "Required", !Setting.CanModifyReturnItem);
            child.AddComponentParameter(51, "SelectedValue", Ticket.orderId);
            child.AddComponentParameter(52, "OnChangedItem", new Func<Dictionary<string, object>, Task>(OnChangedItem));
            child.CloseComponent();
        }));
        builder.CloseComponent();

        // 备注
        builder.OpenComponent<FieldComp>(54);
        builder.AddComponentParameter(55, "Label", "备注");
        builder.AddComponentParameter(56, "ShowArrow", false);
        builder.AddAttribute(57, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenElement(58, "input");
            child.AddAttribute(59, "class", "m-field-input");
            child.AddAttribute(60, "placeholder", "请输入");
            // Manual two-way binding: value is formatted from the ticket and onchange writes it
            // back. SetUpdatesAttributeName tells the renderer that the handler updates value, so
            // the text the user typed stays in sync.
            child.AddAttribute(61, "value", BindConverter.FormatValue(Ticket.description));
            child.AddAttribute(62, "onchange",
                EventCallback.Factory.CreateBinder(this, value => Ticket.description = value, Ticket.description));
            child.SetUpdatesAttributeName("value");
            child.AddAttribute(63, ScopeAttribute);
            child.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();

        // 页脚
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "b-oa-page__footer");
        builder.AddAttribute(67, ScopeAttribute);
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "m-action-bar");
        builder.AddAttribute(70, ScopeAttribute);
        builder.OpenElement(71, "button");
        builder.AddAttribute(72, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The confirm button does not save. It runs SelectProduct, which validates the header and
        // opens the product overlay.
        builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
        builder.AddAttribute(74, ScopeAttribute);
        builder.AddContent(75, "确定");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
