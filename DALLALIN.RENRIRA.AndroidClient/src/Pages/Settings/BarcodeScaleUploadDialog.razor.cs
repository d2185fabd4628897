/*
 * Uploads a given list of scales one by one when first shown and lists the status messages sent
 * meanwhile. It subscribes to BARCODESCALE_STATUS_NOTIFY on init, appends each message through
 * OnStatus and unsubscribes in Dispose.
 */
using Android.Views;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Logging;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Collections.Generic;
using System.Web;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    public partial class BarcodeScaleUploadDialog : BaseDialog<DialogResult>, IDisposable
    {

        [Parameter]
        public List<BarcodeScaleItem> BarcodeScales { get; set; } = new List<BarcodeScaleItem>();

        [Parameter]
        public bool IsAllUpload { get; set; } = false;

        /// <summary>
        /// Messages are kept in the order they are added.
        /// </summary>
        List<String> Msgs = new List<String>();

        /// <summary>
        /// 传秤是否结束
        /// </summary>
        bool isFinished;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Registers before the first render, so messages from the uploads started there are
            // caught.
            EventsManager.MsgEvent.Receive(BusinessConsts.BARCODESCALE_STATUS_NOTIFY, OnStatus, this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            // Later renders, including those caused by each message, must not start the uploads
            // again.
            if (!firstRender)
            {
                return;
            }
            // 逐台传秤，传秤过程的消息显示在列表里
            foreach (var scale in BarcodeScales)
            {
                // Each scale gets its own Invoke call, awaited before the next scale starts.
                await Invoke(async () => { await BarcodeScaleBusiness.Instance.DoUpload(scale, IsAllUpload); return true; });
            }
            // Set only after the last scale.
            isFinished = true;
            StateHasChanged();
        }

        private Task OnStatus(object sender, EventsManager.MsgEventArgs args)
        {
            // InvokeAsync runs the update on the renderer's context, whichever thread sent the
            // message.
            return InvokeAsync(() =>
            {
                Msgs.Add(args.Data?.ToString());
                StateHasChanged();
            });
        }

        public void Dispose()
        {
            // Uses the same key, handler and owner as the registration.
            EventsManager.MsgEvent.RemoveListener(BusinessConsts.BARCODESCALE_STATUS_NOTIFY, OnStatus, this);
        }
    }
}
