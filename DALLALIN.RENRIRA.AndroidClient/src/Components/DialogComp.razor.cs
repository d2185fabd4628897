/*
 * Hosts a reusable modal. Each instance registers with AlertDialog when initialized and
 * unregisters when disposed. Show copies an option's settings into the modal parameters, wraps the
 * body so it can close the dialog, re-renders, and waits for OnAfterRender before calling
 * container.Show. Two task fields coordinate the animations: _shownTask makes CloseAsync wait
 * until showing has finished, and _hiddenTask makes it wait up to one second for hiding to finish.
 * The close callback clears the parameters and re-renders, so the next Show starts from fresh
 * content.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Components
{
    public partial class DialogComp : BootstrapComponentBase, IDisposable
    {
        [Inject]
        private AlertDialog AlertDialog { get; set; }

        /// <summary>
        /// 自定义弹窗组件参数
        /// </summary>
        private Dictionary<string, object> DialogParameter { get; set; }

        /// <summary>
        /// 是否弹出软键盘
        /// </summary>
        private bool IsKeyboard { get; set; }

        /// <summary>
        /// 是否启用模态遮罩层
        /// </summary>
        private bool IsBackdrop { get; set; }

        /// <summary>
        /// Z顺序
        /// </summary>
        private int ZIndex { get; set; }

        private string Style => $"z-Index:{ZIndex}";

        private Modal container;

        /// <summary>
        /// 弹窗完全显示后异步回调方法
        /// </summary>
        [NotNull]
        private Func<Task>? OnShownAsync { get; set; }

        /// <summary>
        /// 弹窗关闭后异步回调方法
        /// </summary>
        [NotNull]
        private Func<Task>? OnCloseAsync { get; set; }

        /// <summary>
        /// OnInitialized 方法
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
           await base.OnInitializedAsync();
           // Registration comes after base initialization; Dispose undoes it.
           AlertDialog.AddDialog(this);
        }

        /// <summary>
        /// 弹窗显示与关闭的通知
        /// </summary>
        [Inject]
        private Common.DialogService DialogService { get; set; }

        /// <summary>
        /// 按参数显示弹窗；弹窗完全显示后完成 option.ShowTask
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public async Task Show(DialogCompOption option)
        {
            // Each Show gets a new completion source. _shownTask points at it, so a close
            // requested during this show waits for this show to finish.
            option.ShowTask = new TaskCompletionSource<bool>();
            _shownTask = option.ShowTask.Task;
            IsKeyboard = option.IsKeyboard;
            IsBackdrop = option.IsBackdrop;
            ZIndex = option.ZIndex;
            DialogParameter = new Dictionary<string, object>()
            {
                { nameof(ModalDialog.Title), option.Title },
                { nameof(ModalDialog.Class), option.Class },
                { nameof(ModalDialog.Size), option.Size },
                { nameof(ModalDialog.ShowHeader), option.ShowHeader },
                { nameof(ModalDialog.ShowHeaderCloseButton), false },
                { nameof(ModalDialog.ShowFooter), false },
                { nameof(ModalDialog.BodyTemplate), CloseableBody(option.BodyTemplate) },
                { nameof(ModalDialog.HeaderToolbarTemplate), option.HeaderToolbarTemplate }
            };
            // Runs once the modal is fully shown: the caller's callback first, then ShowTask
            // completes and DialogService is notified.
            OnShownAsync = async () =>
            {
                if (option.OnShownAsync != null)
                {
                    await option.OnShownAsync();
                }
                option.ShowTask.TrySetResult(true);
                DialogService.Shown();
            };
            // Completing _hiddenTask first releases a waiting CloseAsync before the parameters are
            // cleared and the caller's callback runs.
            OnCloseAsync = async () =>
            {
                _hiddenTask?.TrySetResult();
                DialogParameter = null;
                // 关闭后清掉弹窗内容：不重绘时，下次借到这个弹窗打开同类组件会沿用旧实例（不再初始化）
                await InvokeAsync(StateHasChanged);
                if (option.OnCloseAsync != null)
                {
                    await option.OnCloseAsync();
                }
                DialogService.Closed();
            };
            // 弹窗内容到了页面上才能显示弹窗
            _renderedTask = new TaskCompletionSource();
            // _renderedTask is created before this re-render, so the OnAfterRender that follows it
            // completes the task.
            await InvokeAsync(StateHasChanged);
            await _renderedTask.Task;
            await container.Show();
        }

        /// <summary>
        /// 渲染完成的通知（Show 等它）
        /// </summary>
        private TaskCompletionSource _renderedTask;

        /// <summary>
        /// 弹窗完全显示的通知（关闭弹窗等它）
        /// </summary>
        private Task _shownTask = Task.CompletedTask;

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            // Every render ends up here, including renders before any Show, when the field is
            // still null. TrySetResult ignores a source that is already completed, so repeated
            // renders do no harm.
            _renderedTask?.TrySetResult();
        }

        /// <summary>
        /// 关闭弹窗（弹窗内的组件经级联参数 OnCloseAsync 调用）
        /// </summary>
        /// <returns></returns>
        private async Task CloseAsync()
        {
            // 显示动画中的弹窗关不掉：等它完全显示
            await _shownTask;
            // 隐藏动画中的弹窗再显示不出来：等它完全隐藏（最多1秒），弹窗才回到弹窗池
            _hiddenTask = new TaskCompletionSource();
            await container.Close();
            // If the hidden notification never arrives, WhenAny still returns after 1000 ms, so
            // closing cannot hang.
            await Task.WhenAny(_hiddenTask.Task, Task.Delay(1000));
        }

        /// <summary>
        /// 弹窗完全隐藏的通知（关闭弹窗等它）
        /// </summary>
        private TaskCompletionSource _hiddenTask;

        public void Dispose()
        {
            // Pairs with AddDialog in OnInitializedAsync.
            AlertDialog.RemoveDialog(this);
        }
    }
}
