/*
 * Report page reachable with or without a ReportType route segment, which chooses the tab shown
 * first. IsType compares the segment case-insensitively, treating a missing one as trade. After
 * the first render, OnAfterRender finds the segment's position among trade, recharge and plus and
 * activates that tab.
 */
using BootstrapBlazor.Components;
using Tab = BootstrapBlazor.Components.Tab;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    [Route("/report-payflow-index")]
    [Route("/report-payflow-index/{ReportType}")]
    public partial class ReportPayFlowIndex : BasePage
    {
        [Parameter] public string ReportType { get; set; }
        private Tab tab;

        protected override Task OnInitializedAsync()
        {
            return base.OnInitializedAsync();
        }

        /// <summary>
        /// 路由指定的报表（trade、recharge、plus），没有时为 trade
        /// </summary>
        private bool IsType(string type) => string.Equals(ReportType ?? "trade", type, System.StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// 首次呈现后选中路由指定的标签；之后标签由点击切换，重绘不再改回
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            var index = System.Array.FindIndex(new[] { "trade", "recharge", "plus" }, IsType);
            // Index 0 (trade) and -1 (an unknown type) both leave the initial tab alone; for
            // example, recharge gives 1 and switches to the second tab.
            if (firstRender && index > 0) tab.ActiveTab(index);
        }
    }
}
