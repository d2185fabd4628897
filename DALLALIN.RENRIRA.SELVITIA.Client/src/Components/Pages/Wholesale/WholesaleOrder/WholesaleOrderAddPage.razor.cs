/*
 * Renders the Blazor page for starting a new wholesale order and collects its header data:
 * customer, salesman and warehouse. Field pickers write their choices into the inherited Ticket,
 * and choosing a customer also fills in its number, store, delivery address and default salesman.
 * The footer button checks that the required header fields are set and then opens the product list
 * overlay, handing it the same Ticket and Setting objects so product selection works on this
 * ticket.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleOrder;

/// <summary>
/// 批发订单新建
/// </summary>
[Route("/wholesale/order/add")]
[Layout(typeof(NormalLayout))]
public class WholesaleOrderAddPage : BaseAddWholesaleTicket<WholesaleOrderVModel>
{
    /// <summary>
    /// Added as a value-less attribute to every element this page renders, so style rules scoped to
    /// that attribute match them.
    /// </summary>
    private const string ScopeAttribute = "b-ugw6vgkup7";

    /// <summary>
    /// 设置客户信息
    /// </summary>
    /// <param name="customer"></param>
    /// <returns></returns>
    private Task FillInCustomer(CustomerExtendVModel customer)
    {
        // Only this method updates customerId, because the customer picker gets no
        // SelectedValueChanged callback; choosing a customer also replaces any salesman chosen
        // before it with the customer's workerNo.
        Ticket.customerId = customer.id;
        Ticket.customerNo = customer.code;
        Ticket.storeId = customer.dealOrganize;
        Ticket.receiveAddress = GetCustomerAddress(customer);
        Ticket.salesman = customer.workerNo;
        // Re-renders so the salesman picker, which reads Ticket.salesman, shows the value just
        // copied from the customer.
        StateHasChanged();
        return Task.CompletedTask;
    }

    /// <summary>
    /// 选择商品
    /// </summary>
    /// <returns></returns>
    private async Task SelectProduct()
    {
        await Invoke(async () =>
        {
            // These checks run before the overlay opens; an id of 0 counts as not chosen, and a
            // salesman is demanded only when Setting.RequiredSaleman is on.
            ThrowMsgExIF(Ticket.customerId == 0, "请选择客户");
            ThrowMsgExIF(Setting.RequiredSaleman && Ticket.salesman.IsNullOrEmpty(), "请选择业务员");
            ThrowMsgExIF(Ticket.warehouseId == 0, "请选择仓库");
            // Ticket is passed by reference, so the overlay works on the same ticket object this
            // page filled in.
            await OverlayCompService.ShowPageAsync<WholesaleOrderProductListOverlayPage>(new Dictionary<string, object>
              {
                  { "Ticket", Ticket },
                 { "Setting", Setting }
              });
        });
    }

    /// <summary>
    /// 页面布局
    /// </summary>
    /// <param name="builder"></param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that Blazor's diffing matches between renders, so
        // they must stay constant; each child fragment below keeps its own numbers.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-oa-page");
        builder.AddAttribute(2, ScopeAttribute);

        // 头部导航
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-oa-page__header");
        builder.AddAttribute(5, ScopeAttribute);
        builder.OpenComponent<NavBarComp>(6);
        builder.AddComponentParameter(7, "Title", "新建批发订单");
        builder.AddComponentParameter(8, "BackUrl", "wholesale/order/list");
        builder.AddComponentReferenceCapture(9, value => RefNavBarComp = (NavBarComp)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(10, "\n    ");

        // 内容
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "b-oa-page__content");
        builder.AddAttribute(13, ScopeAttribute);

        // 客户
        builder.OpenComponent<FieldComp>(14);
        builder.AddComponentParameter(15, "Label", "选择客户");
        builder.AddComponentParameter(16, "Required", true);
        builder.AddComponentParameter(17, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectCustomerComp>(18);
            child.AddComponentParameter(19, "Required", true);
            // The picker shows the current customerId; picking a customer reaches the ticket only
            // through FillInCustomer.
            child.AddComponentParameter(20, "SelectedValue", Ticket.customerId);
            child.AddComponentParameter(21, "OnChangedItem", new Func<CustomerExtendVModel, Task>(FillInCustomer));
            child.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(22, "\n        ");

        // 业务员
        builder.OpenComponent<FieldComp>(23);
        builder.AddComponentParameter(24, "Label", "业务员");
        // Both the label marker and the picker follow Setting.RequiredSaleman, matching the check
        // in SelectProduct.
        builder.AddComponentParameter(25, "Required", Setting.RequiredSaleman);
        builder.AddComponentParameter(26, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectWorkerByNoComp>(27);
            child.AddComponentParameter(28, "WorkerType", 5);
            child.AddComponentParameter(29, "Required", Setting.RequiredSaleman);
            // The salesman list comes from SalesmanForWholesale in the base class instead of the
            // picker's own query.
            child.AddComponentParameter(30, "OnQueryData", new Func<string, Task<List<WorkerVModel>>>(SalesmanForWholesale));
            child.AddComponentParameter(31, "SelectedValue", Ticket.salesman);
            child.AddComponentParameter(32, "SelectedValueChanged",
                EventCallback.Factory.Create<string>(this, (string value) => { Ticket.salesman = value; }));
            child.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(33, "\n        ");

        // 仓库
        builder.OpenComponent<FieldComp>(34);
        builder.AddComponentParameter(35, "Label", "选择仓库");
        builder.AddComponentParameter(36, "Required", true);
        builder.AddComponentParameter(37, "ChildContent", (RenderFragment)(child =>
        {
            child.OpenComponent<FieldSelectWarehouseComp>(38);
            child.AddComponentParameter(39, "Required", true);
            // FillInWarehouse gets the whole warehouse item, while SelectedValueChanged below
            // stores only its id in Ticket.warehouseId.
            child.AddComponentParameter(40, "OnChangedItem", new Func<WarehouseVModel, Task>(FillInWarehouse));
            child.AddComponentParameter(41, "OnQueryData", new Func<string, Task<List<WarehouseVModel>>>(QueryWarehouse));
            child.AddComponentParameter(42, "SelectedValue", Ticket.warehouseId);
            child.AddComponentParameter(43, "SelectedValueChanged",
                EventCallback.Factory.Create<long>(this, (long value) => { Ticket.warehouseId = value; }));
            child.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(44, "\n    ");

        // 底部操作栏
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "b-oa-page__footer");
        builder.AddAttribute(47, ScopeAttribute);
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "m-action-bar");
        builder.AddAttribute(50, ScopeAttribute);
        builder.OpenElement(51, "button");
        builder.AddAttribute(52, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The confirm button does not save the order; it runs SelectProduct, which checks the
        // header fields and moves on to product selection.
        builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
        builder.AddAttribute(54, ScopeAttribute);
        builder.AddMarkupContent(55, "确定");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Closes the outer page div opened first, after header, content and footer.
        builder.CloseElement();
    }
}
