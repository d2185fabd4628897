/*
 * Field selector for stores, keyed by a long id and shown by name, with picking done by
 * SelectStoreOverlayPage through the inherited overlay logic. GetData resolves a stored id to a
 * store record from the full store list.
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
    public class FieldSelectStoreComp : FieldSelectWithOverlayPageComp<SelectStoreOverlayPage, StoreVModel, long>
    {
        [Inject]
        BaseDataService BaseDataService { get; set; }

        public FieldSelectStoreComp()
        {
            // A null store shows as empty text.
            OnGetText = (store) => store?.name ?? string.Empty;

            // A null store yields 0, the value GetData treats as no selection.
            OnGetValue = (store) => store?.id ?? 0;

            OnGetData = GetData;
        }

        private async Task<StoreVModel> GetData(long id)
        {
            // An id of 0 returns null without querying.
            if (id == 0)
            {
                return null;
            }
            // Filters by id and returns the first match, or null if none.
            return (await BaseDataService.AllStoreList(new BaseDataRequest() { id = id })).FirstOrDefault();
        }
    }
}
