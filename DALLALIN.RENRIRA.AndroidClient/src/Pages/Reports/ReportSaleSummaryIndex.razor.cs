/*
 * Hosts the sales summary tabs at /report-salesum-index, with an optional route segment naming the
 * grouping to open. After the first render, the segment is matched against the five tab keys and
 * the Tab is switched to that index.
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
    [Route("/report-salesum-index")]
    [Route("/report-salesum-index/{ReportType}")]
    public partial class ReportSaleSummaryIndex : BasePage
    {
        [Parameter] public string ReportType { get; set; }
        private Tab tab;

        protected override Task OnInitializedAsync()
        {
            return base.OnInitializedAsync();
        }

        /// <summary>
        /// 路由指定的汇总方式（product、category、brand、supplier、store），没有时按商品
        /// </summary>
        private bool IsType(string type) => string.Equals(ReportType ?? "product", type, System.StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// 首次呈现后选中路由指定的标签；之后标签由点击切换，重绘不再改回
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            // Case is ignored, so "brand" gives 2 and "STORE" gives 4. No segment counts as
            // "product" and gives 0, and an unknown name gives -1.
            var index = System.Array.FindIndex(new[] { "product", "category", "brand", "supplier", "store" }, IsType);
            // Only on the first render; 0 and -1 leave the first tab as rendered.
            if (firstRender && index > 0) tab.ActiveTab(index);
        }



    }
}
