/*
 * Hosts the operation-log report tabs at /report-log-index, with an optional route segment naming
 * the report to open. After the first render, OnAfterRender matches that segment against the tab
 * keys and switches the Tab to the matching index.
 */
using BootstrapBlazor.Components;
using Tab = BootstrapBlazor.Components.Tab;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using ZXing;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    [Route("/report-log-index")]
    [Route("/report-log-index/{ReportType}")]
    public partial class ReportOperationLogIndex : BasePage
    {
        /// <summary>
        /// Filled from the trailing route segment. On the route without a segment it is not
        /// supplied.
        /// </summary>
        [Parameter] public string ReportType { get; set; }
        private Tab tab;

        protected override Task OnInitializedAsync()
        {
            return base.OnInitializedAsync();
        }

        /// <summary>
        /// 路由指定的报表（summary、detail），没有时为 summary
        /// </summary>
        private bool IsType(string type) => string.Equals(ReportType ?? "summary", type, System.StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// 首次呈现后选中路由指定的标签；之后标签由点击切换，重绘不再改回
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            // The match ignores case, so "Detail" gives 1. A missing segment counts as "summary"
            // and gives 0, and an unknown name gives -1.
            var index = System.Array.FindIndex(new[] { "summary", "detail" }, IsType);
            // Runs only on the first render, and neither 0 nor -1 switches, so in both cases the
            // first tab stays as rendered; tab must already be set when a positive index is found.
            if (firstRender && index > 0) tab.ActiveTab(index);
        }
    }
}
