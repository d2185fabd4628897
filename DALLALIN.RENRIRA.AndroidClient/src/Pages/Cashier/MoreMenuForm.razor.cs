/*
 * Lists the cashier modules for the Android area that the menu setting does not hide. The picked
 * module is passed to OnAcceptClick after the menu closes.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;


namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    /// <summary>
    /// 更多菜单
    /// </summary>
    public partial class MoreMenuForm : BaseDialog<DialogResult>
    {

        List<Module> DataSource;
        EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        /// <summary>
        /// 收银页的模块（不在快捷栏上的在前；菜单设置中隐藏的不列出）
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // A null module cache gives an empty menu. Modules are ordered by ShowFlag and then
            // OrderNo, so modules that share a ShowFlag keep their configured order.
            DataSource = (BusinessDataCache.Cache.Modules ?? new List<Module>())
                .FindAll(x => x.Area == ModuleArea.Android.ToString() && x.ShowFlag != Settings.MenuSetting.HideFlag)
                .OrderBy(x => x.ShowFlag).ThenBy(x => x.OrderNo).ToList();
        }

        /// <summary>
        /// 选择模块：菜单先关闭，再执行模块（模块可能打开自己的弹窗）
        /// </summary>
        private async Task Accept(Module module)
        {
            await Close(DialogResult.Yes);
            // The module arrives as the payload of the event args, with this closed dialog as the
            // sender.
            await OnAcceptClickEvent.InvokeAsync(new TransparentEventArgs(this, module));
        }
    }
}
