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

        public void Dispose()
        {
        }
    }
}
