/*
 * Code-behind for a reason list bound two ways: Select sets Selected locally and raises
 * SelectedChanged with the same reason, so the parent's bound value follows.
 */
using DALLALIN.RENRIRA.AndroidModel;

using Microsoft.AspNetCore.Components;
using BootstrapBlazor.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components
{
    /// <summary>
    /// 原因组件，展示一组原因
    /// </summary>
    public partial class ReasonControl
    {
        /// <summary>
        /// 原因数据
        /// </summary>
        [Parameter]
        public List<BaseParameter> DataSource { get; set; }

        [Parameter]
        public BaseParameter Selected { get; set; }
        [Parameter]
        public EventCallback<BaseParameter> SelectedChanged { get; set; }

        /// <summary>
        /// 选择原因
        /// </summary>
        private Task Select(BaseParameter reason)
        {
            // Setting the parameter here shows the choice at once, before the parent re-renders.
            Selected = reason;
            return SelectedChanged.InvokeAsync(reason);
        }
    }
}
