/*
 * A field-select control whose value is a wholesale sale ticket id and whose items are
 * dictionaries. The constructor wires callbacks into the base FieldSelectComp: loading one ticket
 * by id, reading display text from the "no" entry and the value from "id", and opening an overlay
 * page to pick another ticket. The customer and warehouse parameters are not used here. They are
 * handed to the overlay, whose search filters by them.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using static DALLALIN.RENRIRA.SELVITIA.Client.Common.RenderHelper;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn
{
    public class FieldSelectWholesaleSellComp : FieldSelectComp<Dictionary<string, object?>, long>
    {
        #region 注入特性
        /// <summary>
        /// 批发销售服务
        /// </summary>
        [Inject]
        WholesaleSellService WholesaleSellService { get; set; }
        #endregion

        /// <summary>
        /// 客户Ｉｄ
        /// </summary>
        [Parameter]
        public long CustomerId { get; set; }
        /// <summary>
        /// 仓库Ｉｄ
        /// </summary>
        [Parameter]
        public long WarehouseId { get; set; }


        public FieldSelectWholesaleSellComp()
        {
            OnGetData = GetTicket;
            OnGetText = GetText;
            OnGetValue = GetValue;
            OnChangeItem = ChangeItem;
            ListItemTemplate = GetListItemFragment<SelectWholesaleSellItemComp, Dictionary<string, object?>>();
        }

        async Task<Dictionary<string, object?>?> GetTicket(long id)
        {
            Dictionary<string, object?>? ticket = null;

            // Ids of zero or below skip the service call and return null, so an empty field never
            // queries.
            if (id > 0)
            {
                await Invoke(async () =>
                {
                    var orderData = await WholesaleSellService.WholesaleSellListReference(new WholesaleSellRefQueryRequest()
                    {
                        ticketId = id
                    });

                    // The lookup reuses the list endpoint with only ticketId set and takes the
                    // first row. A missing list or an empty result leaves ticket null.
                    ticket = orderData?.list?.FirstOrDefault();
                });


            }

            return ticket;
        }

        string GetText(Dictionary<string, object?> item)
        {
            // The display text is the ticket's "no" entry, converted with ToStr.
            return item.GetValueOrDefault("no").ToStr();
        }

        long GetValue(Dictionary<string, object?> item)
        {
            // The value comes from the "id" entry. It must agree with the id that GetTicket
            // queries by and that the overlay compares items on.
            return item.GetValueOrDefault("id").ToLong();
        }

        private async Task<Dictionary<string, object?>?> ChangeItem(Dictionary<string, object?>? item)
        {
            // Opens the selection overlay with the current item, the filters, the Required flag
            // and the shared item template. The keys match the overlay page's CustomerId and
            // WarehouseId parameters, and the overlay's result is returned as the new item.
            return await this.OverlayCompService.ShowPageAsync<SelectWholesaleSellOverlayPage, Dictionary<string, object?>>(new Dictionary<string, object?>()
            {
                ["SelectedItem"] = item,
                ["CustomerId"] = this.CustomerId,
                ["WarehouseId"] = this.WarehouseId,
                ["Required"] = this.Required,
                ["ItemTemplate"] = this.ListItemTemplate
            });
        }
    }
}
