/*
 * An overlay page that lists wholesale sale tickets for selection, paged from the reference-list
 * service. One request object is shared by search and paging. OnInitializedAsync seeds it with a
 * date range and the customer and warehouse filters. A search sets the keyword and resets to page
 * 1, and paging shifts the page number by a step, so paging continues from the last search. Items
 * are matched by their "id" entry.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn
{
    public class SelectWholesaleSellOverlayPage : SelectForPagingOverlayPage<Dictionary<string, object?>>
    {
        #region 注入特性
        [Inject]
        WholesaleSellService WholesaleSellService { get; set; }
        #endregion

        [Parameter]
        public long CustomerId { get; set; }

        [Parameter]
        public long WarehouseId { get; set; }

        private WholesaleSellRefQueryRequest RequestData { get; set; } = new WholesaleSellRefQueryRequest();

        public SelectWholesaleSellOverlayPage()
        {
            Title = "选择批发销售单";
            Placeholder = $"批发销售单";
            OnQueryData = OnSearch;
            OnListPaging = OnPaging;
            ListClass = "b-select-order-list";
            ListItemClass = "b-order-item b-order-item--select";
            IsEquals = OnIsEquals;
        }

        protected override Task OnInitializedAsync()
        {
            //默认查询近一年的
            RequestData.startTime = DateTime.Today.AddDays(-365).Date;
            // Adding one day to today and taking away one second gives 23:59:59 today, so the
            // whole current day is included. The range starts at midnight 365 days earlier.
            RequestData.endTime = DateTime.Today.Date.AddDays(1).AddSeconds(-1);
            RequestData.customerId = CustomerId;
            RequestData.warehouseId = WarehouseId;
            return base.OnInitializedAsync();
        }

        private bool OnIsEquals(Dictionary<string, object?>? x, Dictionary<string, object?>? y)
        {
            // A null item or a missing "id" entry gives a null id. Two nulls count as equal, while
            // a null and a number do not.
            long? xId = x?.GetValueOrDefault("id")?.ToLong();
            long? yId = y?.GetValueOrDefault("id")?.ToLong();

            return xId == yId;
        }

        private async Task<Model.ViewModels.Api.PageData<Dictionary<string, object?>>> OnPaging(int step)
        {
            // The step is added as given, so from page 1 a step of 1 requests page 2 and a step of
            // -1 moves back.
            RequestData.pageNumber += step;
            return await WholesaleSellService.WholesaleSellListReference(RequestData);
        }

        async Task<Model.ViewModels.Api.PageData<Dictionary<string, object?>>> OnSearch(string keyword)
        {
            RequestData.keyword = keyword;
            // Each new keyword restarts at page 1, so later paging walks the new result set.
            RequestData.pageNumber = 1;

            return await WholesaleSellService.WholesaleSellListReference(RequestData);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders only the Content fragment supplied to the page.
            builder.AddContent(0, Content);
        }
    }
}
