using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Data.Common;

namespace DALLALIN.RENRIRA.AndroidClient.Pages
{
    public partial class MoreForm : BaseDialog<DialogResult>
    {
        /// <summary>
        /// 允许小票打印
        /// </summary>
        [Parameter]
        public bool enableTicketPrint { get; set; }
        /// <summary>
        /// 允许标签打印
        /// </summary>
        [Parameter]
        public bool enablePackageLabelPrint { get; set; }
        /// <summary>
        /// 允许过磅
        /// </summary>
        [Parameter]
        public bool enableWeightContinue { get; set; }
        /// <summary>
        /// When no handler is bound, invoking this default EventCallback completes without doing
        /// anything. The handler receives a ModuleKeyCode.
        /// </summary>
        [Parameter]
        public EventCallback<ModuleKeyCode> OnAcceptClick { get; set; }
    }
}
