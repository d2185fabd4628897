using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public class ReportSaleSummaryStore : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Both bounds are today's local midnight, taken once when the component is built.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        /// <summary>
        /// Starts empty rather than null. Paging counters start at 0.
        /// </summary>
        private List<ReportSaleSummaryStoreData> listData = new List<ReportSaleSummaryStoreData>();

        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;
        private bool isPriceAuth;

    }
}
