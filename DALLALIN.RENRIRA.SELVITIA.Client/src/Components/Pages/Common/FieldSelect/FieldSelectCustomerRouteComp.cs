/*
 * Field selector for customer routes, keyed by a long id and shown by name, using
 * SelectCustomerRouteOverlayPage through the inherited overlay logic. GetData turns a stored id
 * back into a route record. AddOverlayPageParameter adds the AreaId parameter to the values sent
 * to the overlay, so the picker receives the area while the id lookup does not use it.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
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
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect
{
    public class FieldSelectCustomerRouteComp : FieldSelectWithOverlayPageComp<SelectCustomerRouteOverlayPage, CustomerRouteVModel, long>
    {
        [Inject]
        BaseDataService BaseDataService { get; set; }

        /// <summary>
        /// Sent only to the overlay page; GetData does not use it.
        /// </summary>
        [Parameter]
        public long AreaId { get; set; }

        public FieldSelectCustomerRouteComp()
        {
            OnGetText = (store) => store?.name ?? string.Empty;

            OnGetValue = (store) => store?.id ?? 0;

            OnGetData = GetData;
        }

        private async Task<CustomerRouteVModel> GetData(long id)
        {
            if (id == 0)
            {
                return null;
            }
            // An id of 0 returns null above; otherwise this returns the first route with that id,
            // or null.
            return (await BaseDataService.CustomerRouteList(new BaseDataForCustomerRouteRequest() { id = id })).FirstOrDefault();
        }

        /// <summary>
        /// Adds the area to the parameter set the base builds for the overlay page.
        /// </summary>
        protected override void AddOverlayPageParameter(Dictionary<string, object> parameters)
        {
            // The indexer overwrites any existing entry with this key instead of throwing as
            // Dictionary.Add would.
            parameters[nameof(SelectCustomerRouteOverlayPage.AreaId)] = AreaId;
        }
    }
}
