/*
 * Paged list of inventory applications, also served at the variance route, where the URI decides
 * which detail page a row opens. Searching resets to page one and paging shifts the page number;
 * both run the same loading-wrapped query and store the merged result from RefreshPageData. The
 * filter popup edits a deep copy of the request, writes it back through its change callback, and
 * its search callback restarts at page one.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryApply
{
    [Layout(typeof(NormalLayout))]
    [Route("/inventory/apply/list")]
    [Route("/inventory/variance/list")]
    public partial class InventoryApplyListPage : BasePage
    {
        [Inject] private InventoryApplyService InventoryApplyService { get; set; }

        private InventoryListRequest RequestData { get; set; } = new InventoryListRequest();

        private PageData<Dictionary<string, object>> Result { get; set; } = new PageData<Dictionary<string, object>>();

        /// <summary>
        /// 是否差异处理单页面
        /// </summary>
        private bool IsVariance => NavigationManager.Uri.Contains("variance");

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        private async Task OnPaging(int step)
        {
            // The step is added as given, so -1 on page 3 queries page 2.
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
                var res = await InventoryApplyService.InventoryApplyLists(RequestData);
                Result = RefreshPageData(Result, res, RequestData);
                StateHasChanged();
            });
        }

        private async Task OnChangedItem(Dictionary<string, object> dic)
        {
            // The row's "id" entry is converted with ToLong and becomes the last segment of the
            // detail route.
            var id = dic.GetValueOrDefault("id").ToLong();
            if (IsVariance)
            {
                await NavigateTo($"inventory/variance/detail/{id}");
            }
            else
            {
                await NavigateTo($"inventory/apply/detail/{id}");
            }
        }
        
        private async Task ShowFilterPopup()
        {
            await OverlayCompService.ShowPopupAsync<InventoryApplyFilterPopup>(
                new Dictionary<string, object>
                {
                    { nameof(InventoryApplyFilterPopup.RequestData), RequestData.DeepCloneByEmit() },
                    { nameof(InventoryApplyFilterPopup.RequestDataChanged), EventCallback.Factory.Create<InventoryListRequest>(this, r => RequestData = r) },
                    { nameof(InventoryApplyFilterPopup.OnSearch), (Func<InventoryListRequest, Task>)((r) =>
                    {
                        // The passed request is not used; the search reads RequestData, which only
                        // the RequestDataChanged callback replaces.
                        return OnSearch();
                    }) }
                }
            );
        }
    }
}
