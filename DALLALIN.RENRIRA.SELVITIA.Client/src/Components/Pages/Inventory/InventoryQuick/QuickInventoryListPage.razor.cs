/*
 * Shows quick stocktake sheets one page at a time. Search resets the page to 1, while paging
 * shifts it by a step. Both go through QueryData, which calls the service inside a loading wrapper
 * and merges the response into Result. The filter popup edits a deep clone of RequestData. Its
 * change callback replaces RequestData, and its search callback reruns the search from page one.
 * Tapping a row opens the detail page using the row's "id" value.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryQuick
{
    /// <summary>
    /// 快速盘点单-列表页面
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/inventory/quick/list")]
    public partial class QuickInventoryListPage : BasePage
    {
        [Inject] private QuickInventoryService QuickInventoryService { get; set; }

        private QuickInventoryListRequest RequestData { get; set; } = new QuickInventoryListRequest();

        private PageData<Dictionary<string, object>> Result { get; set; } = new PageData<Dictionary<string, object>>();

        private async Task OnPaging(int step)
        {
            // The step is added as given; for example, page 2 with a step of 1 queries page 3.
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
                var res = await QuickInventoryService.QuickInventoryList(RequestData);
                // RefreshPageData receives the old result, the response and the request, so it
                // decides how pages are combined.
                Result = RefreshPageData(Result, res, RequestData);
                StateHasChanged();
            });
        }

        private async Task OnChangedItem(Dictionary<string, object> dic)
        {
            // Rows are plain dictionaries, so the id is read by key and converted with ToLong.
            var id = dic.GetValueOrDefault("id").ToLong();
            await NavigateTo($"inventory/quick/detail/{id}");
        }

        private async Task ShowFilterPopup()
        {
            // The search callback ignores its argument and reads RequestData. It therefore depends
            // on the popup invoking RequestDataChanged first, which replaces RequestData with the
            // edited clone.
            await OverlayCompService.ShowPopupAsync<QuickInventoryFilterPopup>(
                new Dictionary<string, object>
                {
                    { nameof(QuickInventoryFilterPopup.RequestData), RequestData.DeepCloneByEmit() },
                    { nameof(QuickInventoryFilterPopup.RequestDataChanged), EventCallback.Factory.Create<QuickInventoryListRequest>(this, r => RequestData = r) },
                    { nameof(QuickInventoryFilterPopup.OnSearch), (Func<QuickInventoryListRequest, Task>)(r => OnSearch()) }
                }
            );
        }
    }
}
