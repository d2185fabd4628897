/*
 * Routable stock-analysis page at /report-stocksummary whose code-behind adds only an injected
 * BusinessDataService to BasePage.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Web;
using ZXing;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    /// <summary>
    /// 库存分析
    /// </summary>
    [Route("/report-stocksummary")]
    public partial class StockSummaryIndex : BasePage
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
    }
}
