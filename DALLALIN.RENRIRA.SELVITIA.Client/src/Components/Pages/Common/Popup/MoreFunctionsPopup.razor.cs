/*
 * Popup listing functions: invoking one awaits its callback, then closes the popup with a true
 * result when CloseWhenInvoke is set.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.Popup
{
    /// <summary>
    /// 更多功能弹窗
    /// </summary>
    public partial class MoreFunctionsPopup: BaseOverlayComp
    {
        /// <summary>
        /// 功能集合
        /// </summary>
        [Parameter]
        public List<FunctionVModel> Functions { get; set; } = new List<FunctionVModel>();
        
        /// <summary>
        /// 触发指定功能后是否关闭弹窗
        /// </summary>
        [Parameter]
        public bool CloseWhenInvoke { get; set; } = true;

        /// <summary>
        /// 触发指定功能
        /// </summary>
        /// <param name="func"></param>
        private async Task OnInvoke(Func<Task> func)
        {
            // A null callback is skipped, but the popup still closes if CloseWhenInvoke is set.
            if (func is not null)
            {
                await func.Invoke();
            }

            // Closing comes after the await, so the popup stays open until the function finishes.
            if (CloseWhenInvoke)
            {
                await Close(true);
            }
        }
    }
}
