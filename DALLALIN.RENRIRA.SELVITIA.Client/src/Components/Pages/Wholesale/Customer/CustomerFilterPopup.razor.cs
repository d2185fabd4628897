/*
 * Filter popup for the wholesale customer list. Enter pushes RequestData to the parent through
 * RequestDataChanged, then calls OnSearch and closes. Reset clears the request with Init and
 * pushes it back without searching or closing.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.Customer
{
    /// <summary>
    /// 批发客户筛选：客户等级、客户线路
    /// </summary>
    public partial class CustomerFilterPopup : BaseOverlayComp
    {
        [Parameter]
        public CustomerQueryRequest RequestData { get; set; } = new CustomerQueryRequest();

        [Parameter]
        public EventCallback<CustomerQueryRequest> RequestDataChanged { get; set; }

        [Parameter]
        public Func<CustomerQueryRequest, Task> OnSearch { get; set; }

        protected override async Task OnEnter()
        {
            await RequestDataChanged.InvokeAsync(RequestData);
            // Runs after RequestDataChanged, so the parent's RequestData is already replaced when
            // its search reads it.
            OnSearch?.Invoke(RequestData);

            await Close();
        }

        private async Task Reset()
        {
            // Init resets this same instance, which is the clone the parent passed in.
            RequestData.Init();

            await RequestDataChanged.InvokeAsync(RequestData);
        }
    }
}
