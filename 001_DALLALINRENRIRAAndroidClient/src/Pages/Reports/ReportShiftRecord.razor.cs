using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System;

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
        ShiftOverTicket shiftOverValues;

        string cashier;
        string shiftNo;
        int pageCount;
        int pageIndex;
        int pageSize;
        bool isLoading;
    }
}
