/*
 * Binds a field-select control to purchase receipts, keyed by a long id and carried as
 * string-keyed dictionaries. The constructor plugs four callbacks into the base control: loading a
 * receipt by id, reading its display text and its id from the dictionary, and opening an overlay
 * page to pick another receipt. The supplier and warehouse parameters are not read here; they are
 * only passed to that overlay, along with the current selection and the Required flag.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn
{
    public partial class FieldSelectPurchaseReceiptComp : FieldSelectComp<Dictionary<string, object>, long>
    {
        [Inject]
        PurchaseReceiptService PurchaseReceiptService { get; set; }

        /// <summary>
        /// 供应商Id
        /// </summary>
        [Parameter]
        public long SupplierId { get; set; } = 0;

        /// <summary>
        /// 仓库Id
        /// </summary>
        [Parameter]
        public long WarehouseId { get; set; } = 0;

        public FieldSelectPurchaseReceiptComp()
        {
            // The callbacks are set in the constructor, before any parameters are applied, so they
            // do not depend on parameter values.
            OnGetData = GetTicket;
            OnGetText = GetText;
            OnGetValue = GetValue;
            OnChangeItem = ChangeItem;

            // The same row template is passed to the overlay page in ChangeItem.
            ListItemTemplate = RenderHelper.GetListItemFragment<SelectPurchaseReceiptItemComp, Dictionary<string, object>>();
        }

        private async Task<Dictionary<string, object>> GetTicket(long purchaseReceiptId)
        {
            Dictionary<string, object> ticket = null;

            // An id of 0 or less skips the service call, so the method returns null.
            if (purchaseReceiptId > 0)
            {
                await Invoke(async () =>
                {
                    var purchaseReceipt = await PurchaseReceiptService.PurchaseReceiptGetExtend(purchaseReceiptId);

                    // GetText and GetValue later read this dictionary by the keys no and id.
                    ticket = purchaseReceipt.CopyFrom<PurchaseReceiptExtendVModel, Dictionary<string, object>>();
                });
            }

            return ticket;
        }

        private string GetText(Dictionary<string, object> item)
        {
            return item.GetValueOrDefault("no").ToStr();
        }

        private long GetValue(Dictionary<string, object> item)
        {
            return item.GetValueOrDefault("id").ToLong();
        }

        private async Task<Dictionary<string, object>> ChangeItem(Dictionary<string, object> item)
        {
            var parameters = new Dictionary<string, object>
            {
                [nameof(SelectPurchaseReceiptOverlayPage.SelectedItem)] = item,
                [nameof(SupplierId)] = SupplierId,
                [nameof(WarehouseId)] = WarehouseId,
                [nameof(Required)] = Required,
                [nameof(SelectPurchaseReceiptOverlayPage.ItemTemplate)] = ListItemTemplate,
            };

            // The parameter keys must match property names on the overlay page. SupplierId,
            // WarehouseId and Required are named after this component's properties, so they rely
            // on the page using the same names. The page's return value becomes the new item.
            return await OverlayCompService.ShowPageAsync<SelectPurchaseReceiptOverlayPage, Dictionary<string, object>>(parameters);
        }
    }
}
