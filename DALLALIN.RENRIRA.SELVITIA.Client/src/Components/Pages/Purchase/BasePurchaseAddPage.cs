/*
 * Base for purchase entry pages. On initialization, it loads the purchase setting through Invoke
 * and records success in IsLoadSuccess, then runs the base initialization. Subclasses read Setting
 * and use QuerySuppliers for supplier lookup.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase
{
    /// <summary>
    /// 采购开单页面基类（采购订单、采购收货、采购退货）：加载采购设置，提供供应商查询
    /// </summary>
    public abstract class BasePurchaseAddPage : BasePage
    {
        [Inject] protected PurchaseOrderService PurchaseOrderService { get; set; }

        [Inject] protected BaseDataService BaseDataService { get; set; }

        /// <summary>
        /// 采购设置
        /// </summary>
        protected PurchaseSettingVModel Setting { get; set; } = new PurchaseSettingVModel();

        /// <summary>
        /// Settings load before the base initialisation, so the page can already read Setting.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // If the load fails, Setting keeps its default empty instance and IsLoadSuccess
            // reports the failure.
            IsLoadSuccess = await Invoke(async () =>
            {
                Setting = await PurchaseOrderService.PurchaseSetting();
            });
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// 查询供应商
        /// </summary>
        /// <param name="keyword">关键词</param>
        /// <returns></returns>
        protected async Task<List<SupplierVModel>> QuerySuppliers(string keyword)
        {
            // Only the keyword is set on the request.
            return await BaseDataService.SupplierList(new BaseDataRequest { keyword = keyword });
        }
    }
}
