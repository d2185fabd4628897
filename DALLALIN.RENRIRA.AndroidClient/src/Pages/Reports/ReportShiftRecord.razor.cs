/*
 * Lists shift-over tickets one page at a time and lets the user reprint a picked one. GoPage loads
 * the page and the matching count in one Invoke and clears any selection. Select loads the picked
 * ticket's full values through LoadShiftTicket. RePrint prints those values only when a shift-over
 * printer is set. SetDates and Search restart at page 1.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    [Route("/report-shiftrecord")]
    public partial class ReportShiftRecord: BasePage
    {
        /// <summary>
        /// Date-only defaults taken once at construction, so the range starts as a single day.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        IList<SelectedItem> cashiers;
        /// <summary>
        /// Null until assigned. The list is not created up front here.
        /// </summary>
        List<ShiftOverTicket> listData;
        ShiftOverTicket currentSelected;
        /// <summary>
        /// Filled by Select and cleared by GoPage; RePrint does nothing while it is null.
        /// </summary>
        ShiftOverTicket shiftOverValues;

        string cashier;
        string shiftNo;
        int pageCount;
        int pageIndex;
        int pageSize;
        bool isLoading;

        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Set before Search, since GoPage divides by it.
            pageSize = Consts.DEFAULT_PAGESIZE;
            cashiers = await BusinessDataService.GetWorkers("全部收银员");
            await Search();
        }

        private Task SetDates((DateTime, DateTime) range)
        {
            (beginTime, endTime) = range;
            return Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 查一页本机的交班单
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            var business = SaleReportBusiness.Instance;
            // The cashier value passes through Filter and the shift number is trimmed, both once
            // for the two queries.
            var workNo = BusinessDataService.Filter(cashier);
            var no = shiftNo?.Trim();
            // The page is stored inside the lambda before the count is fetched, and both calls
            // take the same filter values.
            var count = await Invoke(async () =>
            {
                listData = await business.QueryShiftTickets(beginTime, endTime, workNo, no, pageIndex, pageSize);
                return await business.CountShiftTickets(beginTime, endTime, workNo, no);
            });
            listData ??= new List<ShiftOverTicket>();
            // Rounds up: 21 tickets with pageSize 20 give (21 + 19) / 20 = 2 pages, and 0 gives 0.
            pageCount = (count + pageSize - 1) / pageSize;
            // Clearing both stops RePrint from printing a ticket picked before this load.
            currentSelected = null;
            shiftOverValues = null;
            isLoading = false;
            // 页码由分页组件点出时，本页不会自行重绘
            StateHasChanged();
        }

        /// <summary>
        /// 选中一张交班单，读出它的支付与现金汇总
        /// </summary>
        private async Task Select(ShiftOverTicket row)
        {
            // The row is marked as picked before its values load; shiftOverValues keeps its old
            // value until the load returns.
            currentSelected = row;
            shiftOverValues = await Invoke(() => SaleReportBusiness.Instance.LoadShiftTicket(row));
        }

        /// <summary>
        /// 补打选中的交班单
        /// </summary>
        private async Task RePrint()
        {
            // With no loaded ticket, there is nothing to print.
            if (shiftOverValues == null)
            {
                return;
            }
            // A null or empty printer list for ShiftOver stops here with a message.
            if ((PrintHelper.GetPrinterTicket(PrintTicketEnum.ShiftOver)?.Count ?? 0) == 0)
            {
                await AlertDialog.ShowErrorMessage("没有设置交班单打印机");
                return;
            }
            await Invoke(() => PrintHelper.PrintShiftTicket("交班单", shiftOverValues));
        }
    }
}
