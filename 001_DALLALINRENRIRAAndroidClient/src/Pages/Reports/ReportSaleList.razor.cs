using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
using System;
using System.ComponentModel.DataAnnotations;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    [Route("/report-salelist")]
    public partial class ReportSaleList : BasePage
    {
        /// <summary>
        /// Turned on for this page.
        /// </summary>
        protected override bool EnabledShortcutKey { get { return true; } }
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;
        private string printKey;
        private string returnKey;
        /// <summary>
        /// Null until assigned. The other report pages instead start their row lists empty.
        /// </summary>
        private List<OrderObject> orders;
        /// <summary>
        /// Both default to midnight of the day the page is created and are not refreshed
        /// afterwards.
        /// </summary>
        private DateTime beginTime = DateTime.Now.Date;
        private DateTime endTime = DateTime.Now.Date;
        private string postWay;
        private string orderSource;
        private string orderStatus;
        private string cashier;
        private IList<SelectedItem> cashiers;
        private List<SelectedItem> postWays;
        private List<SelectedItem> orderSources;
        private List<SelectedItem> orderStatuses;
        private string keyword;
        /// <summary>
        /// The totals are decimal so currency sums add without binary rounding. All three start at
        /// zero.
        /// </summary>
        private decimal sumAmount;
        private decimal sumDiscountAmount;
        private decimal sumReceivableAmount;
        private OrderObject currentSelected;
        private bool ticketsNumberEnable;
        private string cardNo;
        private decimal memberTotalAmount;
        private bool showBarCode;
        private PayMode moling;


    }
}
