/*
 * A field selector whose value is a batch number string, bound to a product batch stock record.
 * The constructor wires the base FieldSelectComp hooks. Text and value both read batchNo. GetData
 * turns a stored batch number back into a record by querying stock for the current WarehouseId and
 * SpecId. ChangeItem opens SelectBatchNoOverlayPage with the current item and the same filters,
 * and whatever the page returns becomes the new item.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Common;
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
    public class FieldSelectBatchNoComp : FieldSelectComp<ProductBatchStockVModel, string>
    {
        [Inject]
        public InventoryCheckService InventoryCheckService { get; set; }

        /// <summary>
        /// 库房ID
        /// </summary>
        [Parameter]
        public long WarehouseId { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        [Parameter]
        public long SpecId { get; set; }

        public FieldSelectBatchNoComp()
        {
            // Text and value are the same batchNo, and a null item maps to an empty string, which
            // GetData treats as no selection.
            OnGetText = (item) => item?.batchNo ?? string.Empty;

            OnGetValue = (item) => item?.batchNo ?? string.Empty;

            OnGetData = GetData;

            OnChangeItem = ChangeItem;
        }

        private async Task<ProductBatchStockVModel> GetData(string batchNo)
        {
            // An empty or null batch number returns null at once, so no stock query is made.
            if (batchNo.IsNullOrEmpty())
            {
                return null;
            }
            // All three filters are sent, so a batch number is matched only within the given
            // warehouse and spec; for example, "B1" with WarehouseId 3 and SpecId 7 queries only
            // that pair. The first row wins, and a null response or list yields null.
            return (await InventoryCheckService.GetBatchProductList(new BatchProductQueryRequest()
            {
                warehouseId = WarehouseId,
                specId = SpecId,
                batchNo = batchNo,
            }))?.list?.FirstOrDefault();
        }

        private async Task<ProductBatchStockVModel> ChangeItem(ProductBatchStockVModel item)
        {
            // The dictionary keys use nameof, so they follow the overlay page's property names.
            // The overlay's result is returned unchanged as the chosen item.
            return await OverlayCompService.ShowPageAsync<SelectBatchNoOverlayPage, ProductBatchStockVModel>(new Dictionary<string, object>()
            {
                { nameof(SelectBatchNoOverlayPage.SelectedItem), item },
                { nameof(SelectBatchNoOverlayPage.ItemTemplate), RenderHelper.GetListItemFragment<SelectBatchNoItemComp, ProductBatchStockVModel>() },
                { nameof(SelectBatchNoOverlayPage.Required), Required },
                { nameof(SelectBatchNoOverlayPage.WarehouseId), WarehouseId },
                { nameof(SelectBatchNoOverlayPage.SpecId), SpecId },
            });
        }
        
    }
}
