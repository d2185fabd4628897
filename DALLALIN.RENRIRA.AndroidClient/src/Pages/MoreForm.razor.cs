/*
 * Dialog that offers three printing and weighing switches and a short list of extra functions.
 * Each switch calls a helper that changes the stored setting, then reads the setting back, so the
 * shown flag follows what was stored rather than a local flip. Choosing a function closes the
 * dialog first and then hands its ModuleKeyCode to the caller's callback.
 */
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

        /// <summary>
        /// 更多里的功能
        /// </summary>
        static readonly (ModuleKeyCode Code, string Text)[] Entries =
        {
            (ModuleKeyCode.NOTIFICATION_MANAGE, "门店消息"),
            (ModuleKeyCode.VERSION_INFO_RPT, "版本信息"),
            (ModuleKeyCode.OpenCashDrawer, "打开钱箱"),
        };

        /// <summary>
        /// 切换小票打印
        /// </summary>
        async Task ChangeTicketPrint()
        {
            await PrintHelper.ChangeOpenTicketPrintSwitch();
            // Read back with a default of true, so a missing key shows the ticket printer as on.
            enableTicketPrint = BusinessDataCache.Cache.GlobalConfigBoolValue("ticketPrintEnable", true);
        }

        /// <summary>
        /// 切换预包装标签打印
        /// </summary>
        async Task ChangePackageLabelPrint()
        {
            await PrintHelper.ChangeOpenPackageLabelPrintSwitch();
            // Same read-back as ticket printing, also defaulting to true when the key is missing.
            enablePackageLabelPrint = BusinessDataCache.Cache.GlobalConfigBoolValue("packageLabelPrintEnable", true);
        }

        /// <summary>
        /// 切换连续称重
        /// </summary>
        async Task ChangeWeightContinue()
        {
            await OrderBusiness.ChangeWeightContinueSwitch();
            // Unlike the two print switches, no default is passed here, so a missing key gets
            // whatever GlobalConfigBoolValue uses by default.
            enableWeightContinue = BusinessDataCache.Cache.GlobalConfigBoolValue("enableWeightContinue");
        }

        /// <summary>
        /// 选中功能：关闭后交给调用方
        /// </summary>
        async Task Accept(ModuleKeyCode code)
        {
            // Closing comes first, so the callback runs with this dialog already closed. With no
            // handler bound, the invoke does nothing.
            await Close(DialogResult.Yes);
            await OnAcceptClick.InvokeAsync(code);
        }
    }
}
