/*
 * Lists the barcode scales and checks each one's connection in the background. It deletes a scale
 * after confirmation and opens the upload dialog for a set of scales, reloading the list after
 * each upload.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-barcodescale-index")]
    public partial class BarcodeScaleParameterIndex : BasePage
    {
        #region
        /// <summary>
        /// Despite its name, this holds BarcodeScaleItem entries and starts empty.
        /// </summary>
        private List<BarcodeScaleItem> printerItems = new List<BarcodeScaleItem>();

        [Inject]
        private NavigationManager navigationManager { get; set; }
        #endregion

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // A null list becomes empty.
            printerItems = await Invoke(() => BarcodeScaleBusiness.Instance.List()) ?? new List<BarcodeScaleItem>();
            // 逐台探测秤的连接（连不上的要等超时），探测完再刷新状态
            _ = InvokeAsync(async () =>
            {
                // Not awaited, so the list renders before the slow checks end; StateHasChanged
                // then shows the results.
                await Invoke(async () => { await BarcodeScaleBusiness.Instance.CheckScaleStatus(printerItems); return true; });
                StateHasChanged();
            });
        }

        /// <summary>
        /// 删除条码秤及它的商品
        /// </summary>
        private async Task Delete(BarcodeScaleItem item)
        {
            // Any answer but Yes cancels.
            if (await AlertDialog.ShowConfirm($"确定删除条码秤<{item.Name}>吗？") != DialogResult.Yes)
            {
                return;
            }
            await Invoke(async () =>
            {
                await BarcodeScaleBusiness.Instance.Delete(item);
                // The row leaves the list only after the delete returned inside Invoke.
                printerItems.Remove(item);
                return true;
            });
        }

        /// <summary>
        /// 传秤：全量传所有商品，否则只传有变化的商品
        /// </summary>
        private async Task Upload(List<BarcodeScaleItem> scales, bool uploadAll)
        {
            // Parameters are passed by property name, and the call returns when the dialog closes.
            await AlertDialog.ShowDialog<BarcodeScaleUploadDialog, DialogResult>(new Components.DialogCompOption
            {
                Title = "传秤",
                ComponentParamters = new Dictionary<string, object?>
                {
                    { nameof(BarcodeScaleUploadDialog.BarcodeScales), scales },
                    { nameof(BarcodeScaleUploadDialog.IsAllUpload), uploadAll },
                }
            });
            // Reloads so the list reflects what the upload changed.
            printerItems = await Invoke(() => BarcodeScaleBusiness.Instance.List()) ?? new List<BarcodeScaleItem>();
        }
    }
}
