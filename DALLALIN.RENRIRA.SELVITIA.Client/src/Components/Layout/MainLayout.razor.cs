/*
 * Layout that tracks the current menu URL. The URL is first read from NavigationManager, and after
 * that it is set only by RenderMenu, which is registered on NavigationManager as the render-menu
 * handler. Menu clicks navigate without a full page reload.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout
{
    [Layout(typeof(BaseLayout))]
    public partial class MainLayout : LayoutComponentBase
    {
        #region 注入

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        #endregion


        #region 属性

        /// <summary>
        /// 当前菜单
        /// </summary>
        private string CurMenuUrl { get; set; }

        #endregion


        #region 生命周期

        protected override async Task OnInitializedAsync()
        {
            CurMenuUrl = NavigationManager.GetCurMenu();
            // Registered after the initial read, so later reports through the handler overwrite
            // the starting value.
            NavigationManager.RegisterRenderMenuHandler(RenderMenu);

            await base.OnInitializedAsync();
        }

        #endregion


        #region 事件

        /// <summary>
        /// 渲染菜单
        /// </summary>
        private async Task RenderMenu(string url)
        {
            CurMenuUrl = url;

            // InvokeAsync runs the re-render on the renderer's context, so the handler can be
            // called from outside the component's own event flow.
            await InvokeAsync(StateHasChanged);
        }

        private Task MenuClick(string url)
        {
            // forceLoad false keeps navigation inside the client app, and replace false adds a
            // history entry.
            NavigationManager.NavigateTo(url, false, false);

            // CurMenuUrl is not changed here.
            StateHasChanged();

            return Task.CompletedTask;
        }

        #endregion
    }
}
