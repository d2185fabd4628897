/*
 * Report page whose code-behind only overrides SetCurMenu to mark "report" as the current
 * navigation menu.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages
{
    public partial class Report:BasePage
    {
        protected override async Task SetCurMenu()
        {
            await NavigationManager.SetCurMenu("report");
        }
    }
}
