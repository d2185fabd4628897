/*
 * Supplier list page that loads the first page on start and reloads through a single query path.
 * Searching resets to page 1 and paging shifts pageNumber by a step; both end in QueryData, which
 * merges the service result into Result through RefreshPageData. Filters are edited on a deep copy
 * in a popup, and the page takes that copy as its request only when the popup raises its changed
 * callback.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.Supplier
{
    /// <summary>
    /// 供应商列表
    /// </summary>
    [Route("/purchase/supplier/list"), Layout(typeof(NormalLayout))]
    public partial class SupplierListPage : BasePage
    {
        [Inject]
        SupplierService SupplierService { get; set; }

        SupplierQueryRequest RequestData { get; set; } = new SupplierQueryRequest();

        PageData<SupplierVModel> Result { get; set; } = new PageData<SupplierVModel>();

        protected override async Task OnInitializedAsync()
        {
            await OnSearch();

            await base.OnInitializedAsync();
        }

        private async Task OnPaging(int step)
        {
            // The step is added as given: page 3 with a step of -1 queries page 2. The value is
            // not clamped here.
            RequestData.pageNumber += step;
            await QueryData();
        }

        private async Task OnSearch()
        {
            RequestData.pageNumber = 1;
            await QueryData();
        }

        private async Task QueryData()
        {
            await InvokeInLoading(async () =>
            {
                var result = await SupplierService.QuerySupplierList(RequestData);

                // RefreshPageData receives the previous Result and the request along with the new
                // result, and its return value replaces Result.
                Result = RefreshPageData(Result, result, RequestData);

                StateHasChanged();
            });
        }

        private async Task OnChangedItem(SupplierVModel supplier)
        {
            await NavigateTo($"purchase/supplier/edit/{supplier.id}");
        }

        private async Task ShowFilterPopup()
        {
            // The deep copy keeps popup edits away from RequestData until the popup raises the
            // changed callback. Closing without confirm or reset leaves the page's request
            // untouched.
            var queryRequest = ObjectCopyUtil.DeepCloneByEmit(RequestData);

            var parameters = new Dictionary<string, object>
            {
                [nameof(RequestData)] = queryRequest,
                [nameof(RequestData) + "Changed"] = EventCallback.Factory.Create<SupplierQueryRequest>(this, r =>
                {
                    RequestData = r;
                }),
                [nameof(OnSearch)] = new Func<SupplierQueryRequest, Task>(r => OnSearch()),
            };
            await OverlayCompService.ShowPopupAsync<SupplierFilterPopup>(parameters);
        }
    }
}
