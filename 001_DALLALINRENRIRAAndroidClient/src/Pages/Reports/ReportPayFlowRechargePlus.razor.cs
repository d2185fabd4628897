using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public class ReportPayFlowRechargePlus : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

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

    }
}
