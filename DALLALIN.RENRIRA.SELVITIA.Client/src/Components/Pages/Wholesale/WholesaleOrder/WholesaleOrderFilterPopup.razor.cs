/*
 * Edits a wholesale order query shared with the parent through two-way binding. Entering pushes
 * the request back, runs the optional search, then closes. Reset clears it without searching.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleOrder
{
    public partial class WholesaleOrderFilterPopup : BaseOverlayComp
    {
        [Parameter] public WholesaleOrderQueryRequest RequestData { get; set; } = null!;
        [Parameter] public EventCallback<WholesaleOrderQueryRequest> RequestDataChanged { get; set; }
        [Parameter] public Func<WholesaleOrderQueryRequest, Task>? OnSearch { get; set; }

        protected override async Task OnEnter()
        {
            // The parent is notified before searching, so its bound copy matches the request
            // handed to OnSearch.
            await RequestDataChanged.InvokeAsync(RequestData);
            OnSearch?.Invoke(RequestData);
            await Close();
        }

        private async Task Reset()
        {
            // Init resets the shared instance in place, and the parent is then notified so it
            // re-renders with the cleared filters.
            RequestData.Init();
            await RequestDataChanged.InvokeAsync(RequestData);
        }
    }
}
