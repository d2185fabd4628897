/*
 * Field selector for suppliers, keyed by a long id and shown by name, with picking done by
 * SelectSupplierOverlayPage through the inherited overlay logic. The constructor also sets a
 * supplier row template for the overlay list. GetData turns a stored id back into a supplier
 * record.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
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
    public class FieldSelectSupplierComp : FieldSelectWithOverlayPageComp<SelectSupplierOverlayPage, SupplierVModel, long>
    {
        [Inject]
        BaseDataService BaseDataService { get; set; }

        public FieldSelectSupplierComp()
        {
            OnGetText = (item) => item?.name ?? string.Empty;

            // A null item yields 0, which GetData treats as no selection.
            OnGetValue = (item) => item?.id ?? 0;

            OnGetData = GetData;

            // Row template the base class uses to render each supplier in the overlay list.
            ListItemTemplate = RenderHelper.GetListItemFragment<SelectSupplierItemComp, SupplierVModel>();
        }

        private async Task<SupplierVModel> GetData(long id)
        {
            // An id of 0 returns null without a service call.
            if (id == 0)
            {
                return null;
            }
            // Queries by id and keeps only the first result, or null.
            return (await BaseDataService.AllSupplierList(new BaseDataRequest() { id = id })).FirstOrDefault();
        }
    }
}
