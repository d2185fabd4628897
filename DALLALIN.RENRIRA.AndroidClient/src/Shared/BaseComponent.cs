/*
 * Base class for Bootstrap-based page components, supplying an injected AlertDialog and KeyService
 * plus helpers for running work. InvokeOnRenderer moves a callback onto the component's
 * dispatcher, InvokeInLoading hands work to the AlertDialog's loading wrapper, and Invoke runs
 * work, reports and logs any exception, then runs the optional catch and finally callbacks.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System.Security.Claims;

namespace DALLALIN.RENRIRA.AndroidClient.Shared;

/// <summary>
/// 基础页面类，其他页面组件继承此页面组件，可以写公用的方法从而简化代码
/// </summary>
public class BaseComponent : BootstrapComponentBase
{
    [Inject] protected AlertDialog AlertDialog { get; set; } = null!;

    [Inject] protected KeyService KeyService { get; set; } = null!;

    protected HashSet<ModuleKeyCode>? CurrentRoleRightMapping;

    /// <summary>
    /// 在组件的渲染线程中执行（KeyService 的按键回调来自定时器线程）
    /// </summary>
    public Task InvokeOnRenderer(Func<Task> func)
    {
        return InvokeAsync(func);
    }

    /// <summary>
    ///  在等待框中执行任务方法
    /// </summary>
    protected Task<T> InvokeInLoading<T>(Func<Task<T>> func, string loadingMsg = "加载中，请稍后...", Func<Task>? catchFunc = null, Func<Task>? finallyAction = null,int showLoadingTimer=0)
    {
        // The AlertDialog call takes the loading message after the two callbacks, so the arguments
        // are reordered here.
        return AlertDialog.InvokeInLoading(func, catchFunc, finallyAction, loadingMsg, showLoadingTimer);
    }

    protected async Task<T> Invoke<T>(Func<Task<T>> func, Func<Task>? catchFunc = null, Func<Task>? finallyAction = null)
    {
        try
        {
            return await func();
        }
        catch (MessageException ex)
        {
            await AlertDialog.ShowErrorMessage(ex.Message);

            // A MessageException is logged as a warning, while any other exception is logged as an
            // error.
            LogUtil.Warn(ex.ToString(), null);
            if (catchFunc != null)
                await catchFunc();
        }
        catch (Exception ex)
        {
            await AlertDialog.ShowErrorMessage(ex.Message);

            LogUtil.Error(ex);
            if (catchFunc != null)
                await catchFunc();
        }
        finally
        {
            if (finallyAction != null)
                await finallyAction();
        }

        // Reached only after an exception was handled, so the result is default(T), such as null
        // for reference types or 0 for int.
        return Task.FromResult(default(T)).Result!;
    }
}
