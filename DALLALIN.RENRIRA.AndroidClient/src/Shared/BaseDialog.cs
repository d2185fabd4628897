/*
 * Base for dialog components that hand a typed result back through ReturnTask. On initialization a
 * dialog registers with the key service, can take over shortcut keys (Enter submits, Escape
 * closes), and starts focus monitoring. Close undoes those steps and then completes ReturnTask,
 * and CloseTask makes sure only the first close runs this teardown.
 */
using BootstrapBlazor.Components;
using Size = BootstrapBlazor.Components.Size;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using Android.Views;
using Microsoft.AspNetCore.Components;
using JetBrains.Annotations;

namespace DALLALIN.RENRIRA.AndroidClient.Shared
{
    public class BaseDialog<T> : BaseComponent
    {
        [CascadingParameter]
        public Func<Task> OnCloseAsync { get; set; }
        /// <summary>
        /// 子组件结果
        /// </summary>
        [NotNull]
        [Parameter]
        public TaskCompletionSource<T>? ReturnTask { get; set; }
        /// <summary>
        /// 关闭任务完成信号
        /// </summary>
        public TaskCompletionSource CloseTask { get; set;} = new();
        protected override void OnInitialized()
        {
            // A no-op input callback gives this dialog an entry in the key service; Close removes
            // it again.
            KeyService.RegisterKeyInputCallback(this, x => Task.CompletedTask);
            if (EnabledShortcutKey)
            {
                KeyService.OpenShortcutKey(this, null);
                RegisterShortcutKey();
                if (EnabledEscToClose)
                {
                    // Escape calls the parameterless Close, so the caller receives default(T), for
                    // example null when T is a reference type.
                    AddShortcutKey(Keycode.Escape, Close);
                }
            };
            // Focus monitoring starts for every dialog, whether or not shortcuts are enabled, and
            // Close always ends it.
            KeyService.BeginFoucsMonitoring(NeedConfirmInputFoucs);
            base.OnInitialized();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        protected virtual bool EnabledShortcutKey => true;

        protected virtual bool EnabledEscToClose => true;

        protected virtual bool NeedConfirmInputFoucs => false;

        protected virtual void RegisterShortcutKey()
        {
            // The default Enter binding runs Submit and then re-renders; subclasses override this
            // method to bind other keys.
            AddEnterKey(async () => { await Submit(); StateHasChanged(); });
        }

        /// <summary>
        /// 注册快捷键
        /// </summary>
        /// <param name="code"></param>
        /// <param name="callback"></param>
        protected void AddShortcutKey(Keycode code, Func<Task> callback)
        {
            KeyService.RegisterShortcutKey(code, callback);
        }

        /// <summary>
        /// 注册Enter快捷键
        /// </summary>
        /// <param name="callback"></param>
        protected void AddEnterKey(Func<Task> callback)
        {
            KeyService.RegisterShortcutKey(Keycode.Enter, callback);
        }

        /// <summary>
        /// When disallowPrice is "1", an error is shown and the result is false; any other value
        /// shows a confirm and returns true whichever button is pressed.
        /// </summary>
        public async Task<bool> AlertPriceMsg(string disallowPrice, string msg)
        {
            if (disallowPrice == "1")
            {
                await AlertDialog.ShowErrorMessage(msg);
                return false;
            }
            else
            {
                var result = await AlertDialog.ShowConfirm(msg, "提示", false, true, Size.Small, "确认", "取消");
                return true;
            }
        }
        /// <summary>
        /// 提交
        /// </summary>
        /// <returns></returns>
        public virtual async Task Submit()
        {
            await Task.CompletedTask;
        }

        

        public async Task Close()
        {
            await Close(default);
        }

        public virtual async Task Close(T result)
        {
            // TrySetResult succeeds only once, so a second Close, such as Escape pressed twice,
            // skips the teardown.
            if (CloseTask.TrySetResult())
            {
                await OnCloseAsync();
                if (EnabledShortcutKey)
                {
                    KeyService.CloseShortcutKey(this);
                }
                KeyService.UnRegisterKeyInputCallback(this);
                KeyService.EndFoucsMonitoring();
                // ReturnTask is completed last, so an awaiting caller resumes only after shortcuts
                // and focus monitoring have been released.
                ReturnTask?.TrySetResult(result);
            }
        }
    }
}
