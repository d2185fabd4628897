/*
 * Filter popup for the supplier list that edits a query request handed in by the caller.
 * Confirming pushes the request back through the two-way binding callback, starts the caller's
 * search, then closes. Resetting clears the fields and pushes them back without searching or
 * closing.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.Supplier
{
    public partial class SupplierFilterPopup : BaseOverlayComp
    {
        [Parameter]
        public SupplierQueryRequest RequestData { get; set; } = new SupplierQueryRequest();

        [Parameter]
        public EventCallback<SupplierQueryRequest> RequestDataChanged { get; set; }

        [Parameter]
        public Func<SupplierQueryRequest, Task> OnSearch { get; set; }

        protected override async Task OnEnter()
        {
            // The binding callback runs first so the caller holds the edited request when OnSearch
            // starts.
            await RequestDataChanged.InvokeAsync(RequestData);
            OnSearch?.Invoke(RequestData);

            await Close();
        }

        private async Task Reset()
        {
            RequestData.Init();

            await RequestDataChanged.InvokeAsync(RequestData);
        }
    }
}
