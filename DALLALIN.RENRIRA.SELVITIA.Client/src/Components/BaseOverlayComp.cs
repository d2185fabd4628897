/*
 * Base class for overlay components on top of BaseModuleComp. The constructor registers the
 * instance with KeyService from the MAUI service provider. When EnabledShortcutKey is overridden
 * to true, it also binds Enter and Esc to OnEnter and OnEsc. DisposeAsync removes both before the
 * module is disposed. The Close overloads wrap an outcome in OverlayResult and hand it, with
 * ParentId, to the cascading OverlayCompProvider.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Microsoft.Maui;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components
{
    public abstract class BaseOverlayComp : BaseModuleComp
    {

        [CascadingParameter]
        protected OverlayCompProvider Provider { get; set; }

        /// <summary>
        /// 是否模态框
        /// 0为遮罩层模式，非0为显示不同的弹框模式
        /// </summary>
        [Parameter]
        public bool IsModal { get; set; }

        [Parameter] public string ParentId { get; set; }


        /// <summary>
        /// 启用快捷键事件
        /// </summary>
        protected virtual bool EnabledShortcutKey => default;


        public BaseOverlayComp()
        {
            // These virtual calls run inside the base constructor. Overrides of them, and of
            // EnabledShortcutKey, therefore execute before the derived constructor body and before
            // parameters or injected services are set, so they must not depend on those.
            RegisterKeyInputCallback();
            OpenShortcutKey();
        }

        protected override async Task OnInitializedAsync()
        {
            // Calls a global JS function before the module is loaded in base initialisation.
            await JSRuntime.InvokeVoidAsync("removeFocus");

            await base.OnInitializedAsync();
        }


        /// <summary>
        /// 调用父级的OverlayCompProvider方法
        /// </summary>
        public Task Close()
        {
            // Closing with no value reports a cancel result.
            return Close(OverlayResult.Cancel());
        }

        /// <summary>
        /// 回调返回Value
        /// </summary>
        /// <param name="returnValue"></param>
        protected Task Close(object returnValue)
        {
            // A returned value is wrapped as an Ok result.
            return Close(OverlayResult.Ok(returnValue));
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="result"></param>
        protected async Task Close(OverlayResult result)
        {
            // ParentId tells the provider which instance to dismiss, along with the result.
            await Provider.DismissInstance(ParentId, result);
        }

        protected override async ValueTask DisposeAsync(bool disposing)
        {
            UnRegisterKeyInputCallback();
            
            CloseShortcutKey();
            
            await base.DisposeAsync(disposing);
        }

        /// <summary>
        /// 给页面注册一个键盘事件
        /// </summary>
        protected virtual void RegisterKeyInputCallback()
        {
            var keyService = IPlatformApplication.Current.Services.GetRequiredService<KeyService>();
            keyService.RegisterKeyInputCallback(this, null);
        }

        /// <summary>
        /// 取消键盘事件
        /// </summary>
        protected virtual void UnRegisterKeyInputCallback()
        {
            KeyService.UnRegisterKeyInputCallback(this);
        }

        /// <summary>
        /// 打开页面的快捷键
        /// </summary>
        protected virtual void OpenShortcutKey()
        {
            if (EnabledShortcutKey)
            {
                var keyService = IPlatformApplication.Current.Services.GetRequiredService<KeyService>();
                // Key names are stored as strings. Each handler goes through the component's
                // InvokeAsync so it runs on the renderer's dispatcher.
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
            // By default Esc closes the overlay with a cancel result.
            return Close();
        }
    }
}
