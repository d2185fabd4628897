/*
 * Shows modal dialogs using a pool of reusable DialogComp hosts, and runs asynchronous work behind
 * a loading dialog. ShowDialog takes a free host from _queueDialog and gives it a z-index one
 * above the highest open dialog. It adds a TaskCompletionSource to the dialog's parameters, builds
 * the body and close-button fragments, shows the dialog, and awaits that task before returning the
 * host to the pool. Loading runs its work in ShowDialog's after-show callback and then closes the
 * dialog itself. InvokeInLoading adds error messages, logging and optional callbacks, showing the
 * loading dialog either immediately or only after a delay.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using Console = System.Console;
using DALLALIN.RENRIRA.AndroidCommon;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.AndroidClient.Common;

/// <summary>
/// 弹窗管理类
/// </summary>
public partial class AlertDialog
{
    private Func<string, Task>? _showLoadingDialog;
    private Func<Task>? _closeLoadingDialog;
    /// <summary>
    /// Pool of dialog hosts. Each ShowDialog call takes one and returns it in its finally block, so
    /// the number of dialogs open at once is limited to how many the queue holds. An empty queue
    /// makes ShowDialog throw.
    /// </summary>
    private ConcurrentQueue<DialogComp> _queueDialog;
    /// <summary>
    /// Maps each open dialog host to its z-index. The map is static and shared by every AlertDialog
    /// instance, so all access goes through dialogIndexMapLocker.
    /// </summary>
    private static Dictionary<DialogComp, int> dialogIndexMap = new Dictionary<DialogComp, int>();
    private static readonly object dialogIndexMapLocker = new object();
    /// <summary>
    /// 在加载中调用指定的异步方法（同时显示加载弹窗）
    /// </summary>
    /// <param name="func"></param>
    /// <param name="message"></param>
    /// <returns></returns>
    public async Task<T?> Loading<T>(Func<Task<T?>> func, string message = "加载中...")
    {
        //等待返回的任务
        T? t = default;
        // The work runs in the after-show callback, so it starts only after the loading component
        // has rendered and option.ShowTask has completed.
        await ShowDialog<LoadingComp, DialogResult>(new DialogCompOption()
        {
            ShowHeader = false,
            Size = BootstrapBlazor.Components.Size.ExtraSmall,
            ComponentParamters = new Dictionary<string, object?>()
            {
                {"Message",message }
            }
        }, async self =>
        {
            // Exceptions are shown to the user and not rethrown, so on failure the method returns
            // default(T).
            try
            {
                //执行传入的异步任务方法
                if (func != null)
                {
                    t = await func();
                }
            }
            catch (Exception ex)
            {
                await ShowErrorMessage(ex);
            }
            finally
            {
                // Closing in finally removes the loading dialog whether the work succeeded or
                // failed.
                if (self != null)
                {
                    await self.Close(DialogResult.Close);
                }
            }
        });
        // t is assigned only when func is non-null and does not throw; otherwise it stays default.
        return t;
    }

    /// <summary>
    /// 打开弹窗
    /// </summary>
    /// <typeparam name="Dialog"></typeparam>
    /// <typeparam name="Result"></typeparam>
    /// <param name="option"></param>
    /// <returns></returns>
    public async Task<Result> ShowDialog<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Dialog, Result>(DialogCompOption option) where Dialog : BaseDialog<Result>
    {
        return await ShowDialog<Dialog, Result>(option, null);
    }
    public async Task<Result> ShowDialog<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Dialog, Result>(DialogCompOption option, Func<Dialog, Task>? funAfterShow) where Dialog : BaseDialog<Result>
    {
        // TryDequeue leaves dialog null when the pool is empty.
        _queueDialog.TryDequeue(out var dialog);
        if (dialog == null)
        {
            throw MessageException.GetException("对话框已用完");
        }
        Console.WriteLine($"【取】对话框[{dialog.GetHashCode()}-{typeof(Dialog).Name}]");
        try
        {
            Dialog dialogComp = default(Dialog);
            // The caller's option object is modified: its parameters, ZIndex and templates are
            // written back. BodyTemplate is only set when it is null, so reusing one option across
            // calls keeps the earlier template.
            var dialogParam = option.ComponentParamters ?? new Dictionary<string, object?>();
            var returnTask = new TaskCompletionSource<Result>();
            // The dialog component receives this as its ReturnTask parameter, and the method's
            // result is whatever value completes it.
            dialogParam["ReturnTask"] = returnTask;
            option.ComponentParamters = dialogParam;
            int zIndex;
            lock (dialogIndexMapLocker)
            {
                // New z-index is one above the highest still open. For example, with open dialogs
                // at 1 and 3 the new one gets 4; with none open it gets 1.
                zIndex = dialogIndexMap.Count > 0 ? dialogIndexMap.Values.Max() : 0;
                zIndex++;
                dialogIndexMap[dialog] = zIndex;
                option.ZIndex = zIndex;
            }
            //渲染完成后的触发器
            var returnTaskAfterRender = new TaskCompletionSource<bool>();
            if (option.BodyTemplate == null)
            {
                option.BodyTemplate = builder =>
                {
                    var index1 = 0;
                    // Sequence numbers rise with each call, so every attribute in the fragment
                    // gets a distinct number.
                    builder.OpenComponent(index1++, typeof(Dialog));
                    if (option.ComponentParamters != null)
                    {
                        foreach (var para in option.ComponentParamters)
                        {
                            builder.AddAttribute(index1++, para.Key, para.Value);
                        }
                    }
                    // The reference capture hands the created component to dialogComp, which the
                    // close button and funAfterShow use, and releases returnTaskAfterRender.
                    builder.AddComponentReferenceCapture(index1++, com =>
                    {
                        dialogComp = (Dialog)com;
                        //触发完成后的后续动作
                        returnTaskAfterRender.TrySetResult(true);
                    });
                    builder.CloseComponent();
                };
            }
            if (option.ShowHeader && option.ShowHeaderCloseButton)
            {
                option.HeaderToolbarTemplate = builder =>
                {
                    var index1 = 0;
                    builder.OpenComponent(index1++, typeof(BootstrapBlazor.Components.Button));
                    builder.AddAttribute(index1++, nameof(BootstrapBlazor.Components.Button.Color), BootstrapBlazor.Components.Color.None);
                    builder.AddAttribute(index1++, "class", "btn-close");
                    builder.AddAttribute(index1++, "aria-label", "Close");
                    // Clicking calls the dialog's own Close with no result. While dialogComp is
                    // still null the click does nothing.
                    builder.AddAttribute(index1++, nameof(BootstrapBlazor.Components.Button.OnClick), EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(option, async e =>
                    {
                        if (dialogComp != null)
                        {
                            await dialogComp.Close();
                        }
                    }));
                    builder.CloseComponent();
                };
            }


            //显示弹窗
            await dialog.Show(option);
            //如果弹窗组件没有渲染完成，等待渲染结束
            if (funAfterShow != null)
            {
                // Both tasks must yield true before funAfterShow runs. If either is false, the
                // callback is skipped but the method still waits for the result.
                if (await returnTaskAfterRender.Task)
                {
                    if (await option.ShowTask.Task)
                    {
                        await funAfterShow(dialogComp);
                    }
                }
            }

            // Waits until the dialog completes ReturnTask.
            Result result = await returnTask.Task;
            return result;
        }
        finally
        {
            // The host goes back to the pool and its z-index entry is removed even if showing the
            // dialog or the callback threw.
            _queueDialog.Enqueue(dialog);
            Console.WriteLine($"【放】对话框[{dialog.GetHashCode()}-{typeof(Dialog).Name}]");
            lock (dialogIndexMapLocker)
            {
                dialogIndexMap.Remove(dialog);
            }
        }

    }
    /// <summary>
    /// 在加载中执行指定的方法
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="func"></param>
    /// <returns></returns>
    public async Task<T?> InvokeInLoading<T>(Func<Task<T?>> func, Func<Task>? catchFunc = null, Func<Task>? finallyAction = null, string loadingMsg = "加载中，请稍后...", int showLoadingTimer = 0)
    {
        // With a positive showLoadingTimer, measured in milliseconds of TickCount64, the work
        // starts at once. A loading dialog appears only if the work runs longer than that.
        if (showLoadingTimer > 0)
        {
            var time = Environment.TickCount64;
            var showLoading = false;
            LoadingComp? loadingComp = null;
            try
            {
                var task = func?.Invoke();
                // Polls every 10 ms. With showLoadingTimer 300, work finishing at 120 ms never
                // opens a dialog, while work taking 900 ms opens one at about 300 ms.
                while (!task.IsCompleted)
                {
                    await Task.Delay(10);
                    if (Environment.TickCount64 - time >= showLoadingTimer)
                    {
                        //显示加载弹窗
                        if (!showLoading)
                        {//必须首次进入时执行
                            // Opens the loading dialog once; showLoading stops later loop passes
                            // from opening more.
                            loadingComp = await Loading(loadingMsg);
                            await Task.Delay(100);//等弹出显示出来
                        }
                        showLoading = true;
                    }
                }
                if (task.IsFaulted)
                {
                    // Unwraps the AggregateException so the MessageException catch below can match
                    // the original exception.
                    throw task.Exception?.InnerException == null ? task.Exception! : task.Exception.InnerException;
                }
                return task.Result;
            }
            catch (MessageException me)
            {
                // A MessageException is shown without being logged, while other exceptions are
                // also logged.
                await ShowErrorMessage(me.Message);
                if (catchFunc != null)
                {
                    await catchFunc();
                }
                return default;
            }
            catch (Exception e)
            {
                await ShowErrorMessage(e.Message);
                LogUtil.Error(e);
                if (catchFunc != null)
                {
                    await catchFunc();
                }
                return default;
            }
            finally
            {
                // Closes the delayed loading dialog before finallyAction runs.
                if (loadingComp != null)
                {
                    await loadingComp.Close();
                }
                if (finallyAction != null)
                {
                    await finallyAction();
                }
            }
        }
        else
        {
            // Without a delay the loading dialog appears immediately. Errors are handled inside
            // the lambda, so Loading's own catch never sees them, and finallyAction runs while the
            // loading dialog is still open.
            return await Loading<T>(async () =>
            {
                try
                {
                    return await func!();
                }
                catch (MessageException me)
                {
                    await ShowErrorMessage(me.Message);
                    if (catchFunc != null)
                    {
                        await catchFunc();
                    }
                    return default;
                }
                catch (Exception e)
                {
                    await ShowErrorMessage(e.Message);
                    LogUtil.Error(e);
                    if (catchFunc != null)
                    {
                        await catchFunc();
                    }
                    return default;
                }
                finally
                {
                    if (finallyAction != null)
                    {
                        await finallyAction();
                    }
                }
            }, loadingMsg);
        }
    }
}
