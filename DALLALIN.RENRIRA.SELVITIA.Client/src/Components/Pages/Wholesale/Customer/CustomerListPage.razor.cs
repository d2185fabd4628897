/*
 * Lists wholesale customers one page at a time. The first page loads before the base
 * initialization. Search resets the page to 1, and paging adds a step; both go through QueryData,
 * which calls the service in a loading wrapper and merges the result. The filter popup works on a
 * copy and reports back through callbacks.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.Customer
{
    /// <summary>
    /// 批发客户列表
    /// </summary>
    [Route("/wholesale/customer/list"), Layout(typeof(NormalLayout))]
    public partial class CustomerListPage : BasePage
    {
        [Inject]
        CustomerService CustomerService { get; set; }

        CustomerQueryRequest RequestData { get; set; } = new CustomerQueryRequest();

        PageData<CustomerExtendVModel> Result { get; set; } = new PageData<CustomerExtendVModel>();

        protected override async Task OnInitializedAsync()
        {
            // Loads page 1 before the base initialization runs.
            await OnSearch();

            await base.OnInitializedAsync();
        }

        private async Task OnPaging(int step)
        {
            // For example, page 3 with a step of -1 queries page 2.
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
                var result = await CustomerService.WholesaleCustomerList(RequestData);

                // RefreshPageData decides how the new page merges with the previous Result.
                Result = RefreshPageData(Result, result, RequestData);

                StateHasChanged();
            });
        }

        private async Task ShowFilterPopup()
        {
            // The popup edits a clone, so cancelling leaves the current filters untouched.
            var parameters = new Dictionary<string, object>
            {
                [nameof(RequestData)] = ObjectCopyUtil.DeepCloneByEmit(RequestData),
                [nameof(RequestData) + "Changed"] = EventCallback.Factory.Create<CustomerQueryRequest>(this, r => RequestData = r),
                [nameof(OnSearch)] = new Func<CustomerQueryRequest, Task>(r => OnSearch()),
            };
            // The keys resolve to "RequestData", "RequestDataChanged" and "OnSearch", which are
            // the popup's parameter names; renaming members on either side breaks the binding.
            await OverlayCompService.ShowPopupAsync<CustomerFilterPopup>(parameters);
        }
    }
}
