/*
 * Backs a page that creates or edits a supplier. On initialization, a positive TicketId loads the
 * existing supplier into SupplierExtend. A TicketId of zero keeps the defaults and fetches
 * NoGeneralSwitch instead; this happens on the add route and on the edit route without an id. The
 * form works on SupplierExtend, Submit sends it to SupplierService and goes back afterwards, and
 * two blur handlers clamp the numeric settlement fields.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using MudBlazor;
using System.Net.NetworkInformation;
using CommonUtil = DALLALIN.RENRIRA.SELVITIA.Common.CommonUtil;
using FocusEventArgs = Microsoft.AspNetCore.Components.Web.FocusEventArgs;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.Supplier
{
    [Layout(typeof(Layout.NormalLayout))]
    [Route("/purchase/supplier/edit/{ticketId:long?}")]
    [Route("/purchase/supplier/add")]
    public partial class SupplierEditPage : BasePage
    {
        [Inject]
        private SupplierService SupplierService { get; set; }
        [Parameter]
        public long TicketId { get; set; }

        /// <summary>
        /// These defaults seed a new supplier's form. On the edit path the loaded object replaces
        /// this whole object, so the defaults only last when adding.
        /// </summary>
        SupplierExtendVModel SupplierExtend { get; set; } = new SupplierExtendVModel
        {
            supplier = new SupplierVModel
            {
                managerType = "G",//经销方式
                dealType = 1,//结算方式
                defaultPrice = 1,//采购默认价格
                companyType = 2,//企业类型
            }
        };
        /// <summary>
        /// This is only fetched when adding, so on the edit path it stays false.
        /// </summary>
        private bool NoGeneralSwitch { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The outcome of the wrapped load is stored in IsLoadSuccess.
            this.IsLoadSuccess = await Invoke(async () =>
            {
                if (TicketId > 0)
                {
                    //获取供应商资料
                    var plantInfo = await SupplierService.SupplierGet(TicketId);
                    // This guards against a null lookup before the result replaces the default
                    // model.
                    ThrowMsgExIF(plantInfo == null, "供应商不存在");
                    this.SupplierExtend = plantInfo;
                }
                else
                {
                    NoGeneralSwitch = await SupplierService.SupplierGetNoGeneralSwitch();
                }

            });

        }
        private async Task Submit()
        {
            // The second delegate shows the saved message and then returns to the previous page.
            await this.InvokeInLoading(async () =>
            {
                await SupplierService.SupplierSubmit(this.SupplierExtend);
            },
            async () =>
            {
                await ShowInfo("供应商保存成功");
                await base.GoBack();
            }, "", "", DialogType.CommonConfirm);
        }

        /// <summary>
        ///  结账周期处理
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private Task DealCycle(FocusEventArgs e)
        {
            // Runs when the field loses focus and clamps the settlement cycle into 0..999: -5
            // becomes 0, 1200 becomes 999, and values already in range are left unchanged.
            if (SupplierExtend.supplier.dealCycle < 0)
            {
                SupplierExtend.supplier.dealCycle = 0;
            }
            else if (SupplierExtend.supplier.dealCycle > 999)
            {
                SupplierExtend.supplier.dealCycle = 999;
            }
            return Task.CompletedTask;
        }
        /// <summary>
        ///  月结日期处理
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private Task DealDate(FocusEventArgs e)
        {
            // Applies the same clamp to the monthly settlement day with the range 0..31: 40
            // becomes 31 and -1 becomes 0. The day is not checked against the length of a
            // particular month.
            if (SupplierExtend.supplier.dealDate < 0)
            {
                SupplierExtend.supplier.dealDate = 0;
            }
            else if (SupplierExtend.supplier.dealDate > 31)
            {
                SupplierExtend.supplier.dealDate = 31;
            }
            return Task.CompletedTask;
        }
    }
}
