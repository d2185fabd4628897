/*
 * Lists member-card recharge records one page at a time. GoPage asks MemberApi for a page filtered
 * only by trade number, then drops rows outside the date range or not matching the cashier,
 * salesperson, pay type or member text. The rows that remain are copied into report rows. The
 * totals are summed from those rows, while the page count follows the TotalCount the server
 * reports.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public partial class ReportPayFlowRecharge : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Start and end both default to today's date at midnight, read once when the component is
        /// built.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        /// <summary>
        /// Dropdown sources, filled in OnInitializedAsync; Text resolves a selected value against
        /// them.
        /// </summary>
        private IList<SelectedItem> cashiers;
        private IList<SelectedItem> saleMans;
        private IList<SelectedItem> payTypes;
        /// <summary>
        /// These hold the selected item's Value; GoPage compares records by the matching display
        /// text, not by the value.
        /// </summary>
        private string cashier;
        private string saleMan;
        private string tradeNo;
        private string memberInfo;
        private string payType;
        /// <summary>
        /// The list starts empty and the summary starts as a blank instance, so neither is null
        /// before the first assignment.
        /// </summary>
        private List<ReportPayFlowRechargeData> listData = new List<ReportPayFlowRechargeData>();
        private ReportPayFlowRechargeSummaryData summaryData = new ReportPayFlowRechargeSummaryData();
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Set before Search, since GoPage divides by it.
            pageSize = Consts.DEFAULT_PAGESIZE;
            cashiers = await BusinessDataService.GetWorkers("全部收银员");
            saleMans = await BusinessDataService.GetWorkers("全部营业员");
            payTypes = BusinessDataService.GetPayModes();
            await Search();
        }

        private Task SetDates((DateTime, DateTime) range)
        {
            (beginTime, endTime) = range;
            return Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 服务端的会员卡充值记录（按单号查），再按日期、收银员、营业员、支付方式与会员筛选；合计由各行相加
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            // Only the trade number is sent with the page, trimmed, or "" when null; the first
            // argument is fixed at 0.
            var result = await Invoke(() => new MemberApi().MemberRechargeRecordList(0, pageIndex, pageSize, tradeNo?.Trim() ?? ""));
            // Resolved once per page load, not per row; a null name turns that filter off.
            var cashierName = Text(cashiers, cashier);
            var saleManName = Text(saleMans, saleMan);
            var payTypeName = Text(payTypes, payType);
            var member = memberInfo?.Trim();
            // A row is kept only when finishDate parses and falls from begin's midnight up to, but
            // not including, the midnight after end. With begin and end on the same day, a record
            // at 23:59 that day is kept and one at 00:00 the next day is dropped. The member text
            // matches when any of name, mobile, card number or card face number contains it, and
            // null fields are skipped by the "== true" test.
            listData = (result?.ListData ?? new List<MemberCardRechargeRecordInfo>())
                .Where(x => DateTime.TryParse(x.finishDate, out var date) && date >= beginTime.Date && date < endTime.Date.AddDays(1)
                    && (cashierName == null || x.workerName == cashierName)
                    && (saleManName == null || x.salesName == saleManName)
                    && (payTypeName == null || x.payTypeName == payTypeName)
                    && (string.IsNullOrEmpty(member) || new[] { x.memberName, x.mobile, x.cardNo, x.cardFaceNo }.Any(v => v?.Contains(member) == true)))
                .Select(x => x.CopyFrom<MemberCardRechargeRecordInfo, ReportPayFlowRechargeData>()).ToList();
            // Summed from the filtered rows of this page only.
            summaryData = new ReportPayFlowRechargeSummaryData
            {
                Quantity = listData.Count,
                ChargeAmount = listData.Sum(x => x.chargeAmount),
                GiftAmount = listData.Sum(x => x.giftAmount),
                ActualAmount = listData.Sum(x => x.actualAmount),
            };
            // Rounds up: a TotalCount of 45 with pageSize 20 gives (45 + 19) / 20 = 3 pages, and
            // no result gives 0.
            pageCount = ((result?.TotalCount ?? 0) + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }

        /// <summary>
        /// 选中项的文字；全部（空或"0"）为 null
        /// </summary>
        private static string Text(IList<SelectedItem> items, string value)
        {
            // Returns null when Filter returns null, and also when items is null or no item has
            // that Value; GoPage treats a null name as no filter.
            return BusinessDataService.Filter(value) == null ? null : items?.FirstOrDefault(x => x.Value == value)?.Text;
        }
    }
}
