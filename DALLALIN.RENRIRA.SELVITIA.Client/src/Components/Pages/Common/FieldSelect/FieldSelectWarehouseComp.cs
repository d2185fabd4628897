/*
 * Field selector for warehouses, keyed by a long id and shown by name, with picking done by
 * SelectWarehouseOverlayPage through the inherited overlay logic. GetData resolves a stored id to
 * a warehouse record from the full warehouse list.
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
    public class FieldSelectWarehouseComp : FieldSelectWithOverlayPageComp<SelectWarehouseOverlayPage, WarehouseVModel, long>
    {
        [Inject]
        BaseDataService BaseDataService { get; set; }

        public FieldSelectWarehouseComp()
        {
            OnGetText = (warehouse) => warehouse?.name ?? string.Empty;

            // A null warehouse yields 0, the value GetData reads as no selection.
            OnGetValue = (warehouse) => warehouse?.id ?? 0;

            OnGetData = GetData;
        }

        private async Task<WarehouseVModel> GetData(long id)
        {
            // An id of 0 returns null without a service call.
            if (id == 0)
            {
                return null;
            }
            // Filters by id and returns the first match, or null.
            return (await BaseDataService.AllWarehouseList(new BaseDataRequest() { id = id })).FirstOrDefault();
        }
    }
}
