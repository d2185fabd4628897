/*
 * Base for components that show a part overlay through a PartOverlayTemplate held in
 * RefPartOverlayTemplate. Visibility lives in that template, and Show, Close and Toggle forward to
 * it. Show and Toggle first await the overridable Init hook.
 */
using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay
{
    /// <summary>
    /// 部分覆盖层的基类
    /// </summary>
    public class BasePartOverlayComp : BaseComp
    {
        [Parameter]
        public bool Absolute { get; set; }

        /// <summary>
        /// 引用的部分覆盖层模板
        /// </summary>
        protected PartOverlayTemplate RefPartOverlayTemplate { get; set; }

        /// <summary>
        /// 是否可视化
        /// </summary>
        public bool Visible => RefPartOverlayTemplate?.Visible ?? false;

        /// <summary>
        /// 是否自动关闭
        /// </summary>
        [Parameter]
        public bool AutoClose { get; set; } = true;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        protected virtual Task Init()
        {
            // The default Init does nothing; derived classes override it to prepare content before
            // the overlay is shown or toggled.
            return Task.CompletedTask;
        }

        /// <summary>
        /// 显示
        /// </summary> 
        public async Task Show()
        {
            // RefPartOverlayTemplate stays null until a derived component assigns it. While it is
            // null, Visible reads false and this call returns without running Init.
            if (RefPartOverlayTemplate == null)
            { // 部分覆盖层模板不存在
                return;
            }
            await Init();
            await RefPartOverlayTemplate.Show();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <returns></returns>
        public async Task Close()
        {
            if (RefPartOverlayTemplate == null)
            { // 部分覆盖层模板不存在
                return;
            }
            await RefPartOverlayTemplate.Close();
        }

        /// <summary>
        /// 切换
        /// </summary>
        /// <returns></returns>
        public async Task Toggle()
        {
            if (RefPartOverlayTemplate == null)
            { // 部分覆盖层模板不存在
                return;
            }
            // Init runs on every toggle, including the one that closes the overlay, because the
            // template decides the resulting state.
            await Init();
            await RefPartOverlayTemplate.Toggle();
        }
    }
}
