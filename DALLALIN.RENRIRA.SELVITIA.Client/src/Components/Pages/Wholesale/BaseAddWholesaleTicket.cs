/*
 * Abstract base for pages that add a wholesale ticket, holding the ticket T and the wholesale
 * settings. Init loads Setting inside Invoke and stores its success in IsLoadSuccess. The "1"
 * flags in Setting control how customer addresses are built and whether warehouse lists are
 * limited. Because FillInWarehouse sets Ticket.storeId, later QueryWarehouse calls are limited to
 * that store when the flag is on.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale;

public abstract class BaseAddWholesaleTicket<T> : BasePage where T : BaseWholesaleTicketVModel, new()
{
  [Inject] public CustomerService CustomerService { get; set; } = null!;

  [Inject] public BaseDataService BaseDataService { get; set; } = null!;

  [Inject] public WholesaleOrderService WholesaleOrderService { get; set; } = null!;
  protected T Ticket { get; set; } = new();

  protected WholesaleSettingVModel Setting { get; set; } = new(); 

  protected override async Task OnInitializedAsync()
  {
    // Init runs before the base initialisation. An override that skips base.Init leaves Setting as
    // the empty default.
    await Init();
    await base.OnInitializedAsync();
  }


  protected virtual async Task Init()
  {
    IsLoadSuccess = await Invoke(async () =>
    {
      Setting = await WholesaleOrderService.WholesaleSetting();
    });
  }


  /// <summary>
  /// 获取客户地址 根据配置信息显示是否要 显示 联系人和联系电话
  /// </summary>
  protected string GetCustomerAddress(CustomerExtendVModel customer)
  {
    // Only the exact string "1" switches a flag on. Example: address "A", contact "B",
    // customerPeople "1", customerPeopleTel "0" gives "A  B".
    if (Setting.showCustomerInfo == "1")
    {
      return customer.address +
             (Setting.customerPeople == "1" ? "  " + customer.contact : string.Empty) +
             (Setting.customerPeopleTel == "1" ? "  " + customer.mobile : string.Empty);
    }
    else
    {
      return customer.address;
    }
  }

  protected async Task<List<WarehouseVModel>> QueryWarehouse(string keyword)
  {
    var list = await BaseDataService.WarehouseList(new BaseDataRequest { keyword = keyword });
    // Before any warehouse is filled in, the filter compares against whatever storeId the new
    // ticket starts with.
    if (Setting.orderInDesignatedInstitution == "1")
    {
      list = list.FindAll(o => o.storeId == Ticket.storeId);
    }

    return list;
  }

  /// <summary>
  /// 销售员
  /// </summary>
  protected async Task<List<WorkerVModel>> SalesmanForWholesale(string? keyword)
  {
    return await CustomerService.SalesmanForWholesale(keyword);
  }

  /// <summary>
  /// 配送员
  /// </summary>
  protected async Task<List<WorkerVModel>> DeliverForWholesale(string? keyword)
  {
    return await CustomerService.DeliverForWholesale(keyword);
  }

  /// <summary>
  /// 填充仓库信息
  /// </summary>
  protected Task FillInWarehouse(WarehouseVModel warehouse)
  {
    Ticket.warehouseId = warehouse.id;
    Ticket.warehouseNo = warehouse.no;
    // The ticket's store is taken from the chosen warehouse, so picking a warehouse also sets the
    // store.
    Ticket.storeId = warehouse.storeId;
    Ticket.storeNo = warehouse.storeNo;
    return Task.CompletedTask;
  }
}
