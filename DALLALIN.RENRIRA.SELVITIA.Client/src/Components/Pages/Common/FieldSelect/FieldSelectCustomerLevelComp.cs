/*
 * Field selector for customer levels, keyed by a long id and shown by name, with picking done by
 * SelectCustomerLevelOverlayPage through the inherited overlay logic. GetData turns an id back
 * into a level record. OnInitializedAsync also supplies a default-item source from the service's
 * cached first level.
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
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect
{
    public class FieldSelectCustomerLevelComp : FieldSelectWithOverlayPageComp<SelectCustomerLevelOverlayPage, CustomerLevelVModel, long>
    {
        [Inject]
        BaseDataService BaseDataService { get; set; }

        public FieldSelectCustomerLevelComp()
        {
            // A null item shows as empty text and yields id 0, which GetData reads as no
            // selection.
            OnGetText = (store) => store?.name ?? string.Empty;

            OnGetValue = (store) => store?.id ?? 0;

            OnGetData = GetData;
        }

        protected override Task OnInitializedAsync()
        {
            // Assigned here, not in the constructor, because injected services are set only after
            // construction. It is set before base.OnInitializedAsync so the base class finds it
            // when it runs.
            OnGetDefData = BaseDataService.GetFirstCustomerLevelCache;
            return base.OnInitializedAsync();
        }
        private async Task<CustomerLevelVModel> GetData(long id)
        {
            if (id == 0)
            {
                return null;
            }
            // Filters by id and takes the first match, or null if none.
            return (await BaseDataService.CustomerLevelList(new BaseDataRequest() { id = id })).FirstOrDefault();
        }
    }
}
