/*
 * Lists local printers and, after confirmation, deletes one together with its ticket rows.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidBusiness;


namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/printer-manager")]
    public partial class PrinterManager : BasePage
    {
        #region

        /// <summary>
        /// The printer list starts empty, never null.
        /// </summary>
        private List<PrinterItem> printerItems = new List<PrinterItem>();

        [Inject]
        private NavigationManager navigationManager { get; set; }




        #endregion

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // A null query becomes an empty list.
            printerItems = await Invoke(() => BusinessDataCache.Cache.Query<PrinterItem>()) ?? new List<PrinterItem>();
        }

        /// <summary>
        /// 删除打印机及它打印的单据
        /// </summary>
        private async Task Delete(PrinterItem item)
        {
            if (await AlertDialog.ShowConfirm($"确定删除打印机<{item.Name}>吗？") != DialogResult.Yes)
            {
                return;
            }
            await Invoke(async () =>
            {
                // Ticket rows and the printer are deleted in one transaction, the rows first.
                await BusinessDataCache.Cache.ExecuteForTran(db =>
                {
                    db.Execute("DELETE FROM pos_printer_ticket WHERE printerId=?", item.Id);
                    db.Delete(item);
                });
                // Refreshes the printer cache and then the package-label flag derived from it.
                await BusinessDataCache.Cache.UpdateCache<PrinterItem>();
                BusinessConsts.RefreshEnablePrintPackageLabel();
                // Removed from the page only after the delete returned.
                printerItems.Remove(item);
                return true;
            });
        }
    }
}
