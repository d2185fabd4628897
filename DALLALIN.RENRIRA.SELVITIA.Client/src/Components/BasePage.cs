/*
 * Base class for routed pages. The constructor resets app-wide state through MAUI services. It
 * closes every overlay, clears key callbacks and shortcuts, opens this page's Enter/Esc shortcuts
 * if enabled, and restarts NavBackManager with this page as its only entry. OnInitializedAsync
 * logs the URI, sets the current menu, and then loads the JS module through the base class.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components
{
    public abstract class BasePage:BaseModuleComp
    {
        public NavBarComp RefNavBarComp { get; set; }
        
        [Microsoft.AspNetCore.Components.Inject]
        public NavBackManager NavBackManager { get; set; }

        /// <summary>
        /// Separate from the overlay flag of the same name. It is false unless a page overrides it.
        /// </summary>
        protected virtual bool EnabledShortcutKey => default;
        

        public BasePage()
        {
            //当页面初始化的时候，先关闭所有的弹窗
            var overlayCompService = IPlatformApplication.Current.Services.GetRequiredService<OverlayCompService>();
            // Runs when the new page is constructed, so overlays opened on the previous page do
            // not stay open over it.
            overlayCompService.CloseAll();
            //清空页面的所有快捷键注册
            var keyService = IPlatformApplication.Current.Services.GetRequiredService<KeyService>();
            keyService.ClearAllRegisterKeyInputCallback(this);
            // Shortcuts are cleared before OpenShortcutKey runs. The reverse order would wipe the
            // mappings this page is about to add.
            IPlatformApplication.Current.Services.GetRequiredService<KeyService>().ClearShortcutKey();
            //给Page设置快捷键
            OpenShortcutKey();

            //设置初始返回组件
            var backManager = IPlatformApplication.Current.Services.GetRequiredService<NavBackManager>();
            backManager.Clear();
            // After Clear, this page is the only entry in the back manager.
            backManager.Add(this);
        }

        protected override async Task OnInitializedAsync()
        {
            ConsoleLog($"当前地址：{NavigationManager.Uri}");
            // The menu is set before the base class loads the JS module.
            await SetCurMenu();
            await base.OnInitializedAsync();
        }

        public virtual async Task GoBack()
        {
            // When no nav bar reference has been assigned, going back does nothing.
            if (RefNavBarComp != null)
            {
                await RefNavBarComp.GoBack();
            }
        }

        /// <summary>
        /// 设置当前栏目
        /// </summary>
        /// <returns></returns>
        protected virtual Task SetCurMenu()
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// 获取匹配路由，当前的上级菜单访问的路由
        /// </summary>
        /// <returns></returns>
        protected string GetBackUrl(string defUrl)
        {
            return NavigationManager.GetBackUrl(defUrl);
        }

        /// <summary>
        /// 打开页面的快捷键
        /// </summary>
        protected virtual void OpenShortcutKey()
        {
            if (EnabledShortcutKey)
            {
                var keyService = IPlatformApplication.Current.Services.GetRequiredService<KeyService>();
                keyService.OpenShortcutKey(this, new()
                {
                    {MauiKeyCode.Enter.ToString(), () => InvokeAsync(OnEnter)},
                    {MauiKeyCode.Esc.ToString(), () => InvokeAsync(OnEsc)}
                });
            }
        }

        /// <summary>
        /// 关闭页面的快捷键功能
        /// </summary>
        protected virtual void CloseShortcutKey()
        {
            if (EnabledShortcutKey)
            {
                var keyService = IPlatformApplication.Current.Services.GetRequiredService<KeyService>();
                keyService.CloseShortcutKey(this);
            }
        }

        protected virtual Task OnEnter()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnEsc()
        {
            // By default, Esc on a page goes back through the nav bar.
            return GoBack();
        }
    }
}
