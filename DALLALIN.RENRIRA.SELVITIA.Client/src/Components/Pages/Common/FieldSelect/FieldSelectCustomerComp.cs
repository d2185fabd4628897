/*
 * Field selector whose value is a customer id and whose shown text is the customer name. Picking
 * is handled by the inherited FieldSelectWithOverlayPageComp with SelectCustomerOverlayPage. This
 * class supplies the text and value mapping, a list-item template, and GetData, which turns a
 * stored id back into a customer record.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect
{
    public class FieldSelectCustomerComp : FieldSelectWithOverlayPageComp<SelectCustomerOverlayPage, CustomerExtendVModel, long>
    {
        [Inject]
        public CustomerService CustomerService { get; set; }

        public FieldSelectCustomerComp()
        {
            OnGetText = (item) => item?.name ?? string.Empty;

            // A null item maps to id 0, the same value GetData treats as no selection.
            OnGetValue = (item) => item?.id ?? 0;

            OnGetData = GetData;

            // Sets the row template the base class uses for the overlay's list.
            ListItemTemplate = RenderHelper.GetListItemFragment<SelectCustomerItemComp, CustomerExtendVModel>();
        }

        private async Task<CustomerExtendVModel> GetData(long id)
        {
            // An id of 0 returns null without calling the service.
            if (id == 0)
            {
                return null;
            }
            // Asks for one row filtered by customerId, and returns null if the list is empty.
            return (await CustomerService.WholesaleCustomerList(new CustomerQueryRequest() { customerId = id, pageSize = 1 })).list.FirstOrDefault();
        }
    }
}
