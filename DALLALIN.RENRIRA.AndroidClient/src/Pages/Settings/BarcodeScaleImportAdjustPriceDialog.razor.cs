/*
 * Lists audited price-adjustment tickets, filtered by date range and ticket number, and returns
 * the ones the user checks. Each Query replaces the list and clears the checked set, so checks
 * from an earlier search don't carry over.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    public partial class BarcodeScaleImportAdjustPriceDialog : BaseDialog<List<AdjustPriceTicketResponse>>
    {

        #region Parameter

        DateTime beginTime = DateTime.Now;
        DateTime endTime = DateTime.Today;

        String sn = "";

        List<AdjustPriceTicketResponse> tickets = new List<AdjustPriceTicketResponse>();

        List<AdjustPriceTicketResponse> selected = new List<AdjustPriceTicketResponse>();


        Dictionary<String, ProductExt> allProducts = new Dictionary<string, ProductExt>();

        #endregion

        /// <summary>
        /// 按调价日期、单号查询已审核的调价单
        /// </summary>
        private async Task Query()
        {
            // Status 1 limits results to audited tickets. The empty second argument leaves that
            // filter unset. Dates go as yyyy-MM-dd, so the default range is today.
            var result = await Invoke(() => new AdjustPriceApi().TicketList(sn, "", 1, 1, 200, beginTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd")));
            tickets = result?.ListData ?? new List<AdjustPriceTicketResponse>();
            selected.Clear();
        }

        private void Check(AdjustPriceTicketResponse ticket)
        {
            // Toggles membership: Remove returns false when the ticket was not checked, and only
            // then is it added, so clicking the same ticket twice leaves it unchecked.
            if (!selected.Remove(ticket))
            {
                selected.Add(ticket);
            }
        }

        /// <summary>
        /// 导入选中的调价单
        /// </summary>
        public override async Task Submit()
        {
            // At least one ticket must be checked; otherwise an error is shown and the dialog
            // stays open.
            if (selected.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择调价单");
                return;
            }
            await Close(selected);
        }
    }
}
