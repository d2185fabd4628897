/*
 * Lists paid-member purchase records from the server one page at a time. GoPage sends the store
 * (when the box is ticked), the member text, the days and the date range to
 * MemberApi.PayFlowRechargePlus, and shows the returned page as it comes. SetDates and Search
 * restart at page 1.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public partial class ReportPayFlowRechargePlus : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// When true, GoPage sends the store id of the cached login; when false it sends "".
        /// </summary>
        private bool currentStoreBuy;
        /// <summary>
        /// Local date at midnight, fixed when the component is created, so the default range covers
        /// one day.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        /// <summary>
        /// Held as text rather than as a number.
        /// </summary>
        private string days;
        private string memberInfo;
        private List<ReportPayFlowRechargePlusData> listData = new List<ReportPayFlowRechargePlusData>();
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Set before Search, since GoPage divides by it.
            pageSize = Consts.DEFAULT_PAGESIZE;
            await Search();
        }

        private Task SetDates((DateTime, DateTime) range)
        {
            (beginTime, endTime) = range;
            return Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 服务端的付费会员购买记录：日期、到期天数、会员，勾选时只查本店
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            // With the box ticked but no cached Authc, the store id is null rather than "".
            var storeId = currentStoreBuy ? BusinessDataCache.Cache.Authc?.StoreId : "";
            // Member and days are trimmed and sent as "" when null; the dates go as yyyy-MM-dd, so
            // time of day is dropped.
            var result = await Invoke(() => new MemberApi().PayFlowRechargePlus(storeId, memberInfo?.Trim() ?? "", days?.Trim() ?? "",
                beginTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd"), pageIndex, pageSize));
            listData = result?.ListData ?? new List<ReportPayFlowRechargePlusData>();
            // Rounds up: a TotalCount of 41 with pageSize 20 gives (41 + 19) / 20 = 3 pages, and
            // no result gives 0.
            pageCount = ((result?.TotalCount ?? 0) + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
