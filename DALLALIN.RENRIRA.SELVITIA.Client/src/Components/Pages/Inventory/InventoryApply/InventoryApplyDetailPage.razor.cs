/*
 * Shows and deletes one inventory apply record chosen by the route's long id. Initialization loads
 * its extended view model from InventoryApplyService, and DelTicket sends deletion of the same id
 * through the base page's InvokeInLoading.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryApply
{
    [Layout(typeof(NormalLayout))]
    [Route("/inventory/apply/detail/{ticketId:long}")]
    public partial class InventoryApplyDetailPage : BasePage
    {
        /// <summary>
        /// Filled from the route segment; the long constraint keeps non-numeric URLs from matching
        /// this page.
        /// </summary>
        [Parameter]
        public long TicketId { get; set; }

        [Inject]
        private InventoryApplyService InventoryApplyService { get; set; }

        /// <summary>
        /// Starts as an empty model, so bindings have an instance before the load replaces it.
        /// </summary>
        private InventoryCheckApplyExtendVModel Ticket { get; set; } = new();

        protected override async Task OnInitializedAsync()
        {
            // Invoke's result for the load is kept in IsLoadSuccess.
            IsLoadSuccess = await Invoke(async () =>
            {
                Ticket = await InventoryApplyService.InventoryApplyExtend(TicketId);
            });

            await base.OnInitializedAsync();
        }

        private async Task DelTicket()
        {
            // GoBack is passed as the follow-up action, along with a warning-type confirmation
            // prompt.
            await InvokeInLoading(async () => await InventoryApplyService.InventoryApplyDelete(TicketId), () => GoBack(), "您确定要删除该盘点批号？", "", confirmType: DialogType.Warn);
        }
    }
}
