/*
 * Provides an abstract base for Blazor components with injected services, a page-load state flag
 * and wrappers that run user actions safely. Invoke and InvokeInLoading share the IsInInvoking
 * flag to block overlapping runs, check IsLoadSuccess, optionally ask for confirmation through
 * Alert, and then run the action through InvokeInternal, which turns exceptions into an error
 * snackbar and a false result. InvokeInLoadingInternal adds a loading overlay that appears only if
 * the action takes longer than 200 ms. The remaining helpers cover paging-list merging, price
 * permission checks for the logged-in user, converting file paths against the OSS domain,
 * file-size text, Android status bar height and decimal arithmetic delegated to MathUtil.
 */
using BarcodeScanning;
using CommunityToolkit.Maui.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components
{
    public abstract class BaseComp : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Starts as true, so the checkLoadSign test in Invoke passes until a derived component
        /// reports a failed load.
        /// </summary>
        private bool _IsLoadSuccess = true;

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Style { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        protected NavigationManager NavigationManager { get; set; }

        [Inject]
        protected IJSRuntime JSRuntime { get; set; }

        [Inject]
        protected BarcodeReader BarcodeReader { get; set; }

        [Inject]
        public OverlayCompService OverlayCompService { get; set; }

        [Inject]
        protected KeyService KeyService { get; set; }
        
        /// <summary>
        /// 加载是否成功，设置后 IsInitFinished 会置 true，代表初始化完成（false 情况下显示加载失败UI）
        /// </summary>
        protected bool IsLoadSuccess
        {
            get => _IsLoadSuccess;
            // Any assignment, true or false, marks initialization as finished, and nothing sets
            // IsInitFinished back to false.
            set
            {
                _IsLoadSuccess = value;
                IsInitFinished = true;
            }
        }

        /// <summary>
        /// Only the IsLoadSuccess setter changes this, so it stays false until the component
        /// records its load result.
        /// </summary>
        protected bool IsInitFinished { get; private set; }

        /// <summary>
        /// Re-entry flag shared by Invoke and InvokeInLoading: while it is true, a guarded call
        /// returns false without running, so a double tap runs the action once.
        /// </summary>
        protected bool IsInInvoking { get; set; }

        /// <summary>
        /// When backMyself is true the current URL is passed as the back URL; otherwise an empty
        /// string is passed.
        /// </summary>
        protected virtual Task NavigateTo(string url, bool backMyself)
        {
            string backUrl = string.Empty;
            if (backMyself)
            {
                backUrl = NavigationManager.GetCurrentUrl();
            }
            NavigationManager.NavigateTo(url, backUrl);
            return Task.CompletedTask;
        }

        /// <summary>
        /// 页面跳转
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        protected virtual Task NavigateTo(string url, string backUrl = "")
        {
            NavigationManager.NavigateTo(url, backUrl);
            return Task.CompletedTask;
        }

        /// <summary>
        /// 显示一般操作的操作结果
        /// </summary>
        /// <param name="msg">操作结果</param>
        /// <returns></returns>
        protected Task ShowInfo(string msg)
        {
            Snackbar.Add(msg, Severity.Info);
            return Task.CompletedTask;
        }

        /// <summary>
        /// 显示异常信息
        /// </summary>
        /// <param name="msg">异常信息</param>
        /// <returns></returns>
        protected Task ShowError(string msg)
        {
            Snackbar.Add(msg, Severity.Error);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns true only when func completes without throwing. It returns false when another
        /// guarded call is running, when the page failed to load, when the confirmation is declined
        /// or when func throws. funcAfterSuccess is not wrapped by InvokeInternal, so its
        /// exceptions reach the caller, but the finally block still clears the flag.
        /// </summary>
        protected async Task<bool> Invoke(Func<Task> func,
            Func<Task> funcAfterSuccess = null,
            string confirmMsg = "",
            string confirmTitle = "",
            DialogType confirmType = DialogType.CommonConfirm,
            Func<Task> funcAfterConfirmNo = null,
            bool checkLoadSign = true,
            bool checkIsInInvoking = true)
        {
            // With checkIsInInvoking false the flag is neither tested nor set, so such a call can
            // run alongside a guarded one.
            if (checkIsInInvoking && IsInInvoking)
            {
                return false;
            }
            if (checkIsInInvoking)
            {
                IsInInvoking = true;
            }
            try
            {
                // This check sits inside the try block so the finally block still releases the
                // flag on this early return.
                if (checkLoadSign && !IsLoadSuccess)
                {
                    await ShowError("页面加载失败，请重新进入");
                    return false;
                }
                bool isOK;
                // When no confirmation message is given, func runs at once and no dialog is shown.
                if (confirmMsg.IsNullOrEmpty())
                {
                    isOK = await InvokeInternal(func);
                    if (isOK && funcAfterSuccess != null)
                    {
                        await funcAfterSuccess.Invoke();
                    }
                    return isOK;
                }
                // 确认框展示
                var result = await Alert(new DialogParameter { Title = confirmTitle, Message = confirmMsg, Type = confirmType });
                if (result)
                {
                    // 确定执行
                    // 操作执行
                    isOK = await InvokeInternal(func);
                    if (isOK && funcAfterSuccess != null)
                    {
                        await funcAfterSuccess.Invoke();
                    }
                    return isOK;
                }
                else
                {
                    // 取消
                    if (funcAfterConfirmNo != null)
                    {
                        // The cancel callback goes through InvokeInternal, so its errors are shown
                        // rather than thrown; its result is ignored and the method still returns
                        // false.
                        await InvokeInternal(funcAfterConfirmNo);
                    }
                    return false;
                }
            }
            finally
            {
                if (checkIsInInvoking)
                {
                    IsInInvoking = false;
                }
            }
        }

        /// <summary>
        /// Works the same way as Invoke, but the confirmed action runs through
        /// InvokeInLoadingInternal so that a slow action shows an overlay with loadingMsg. The
        /// cancel callback still uses the plain InvokeInternal with no overlay.
        /// </summary>
        protected async Task<bool> InvokeInLoading(Func<Task> func,
            Func<Task> funcAfterSuccess = null,
            string confirmMsg = "",
            string confirmTitle = "",
            DialogType confirmType = DialogType.CommonConfirm,
            Func<Task> funcAfterConfirmNo = null,
            bool checkLoadSign = true,
            bool checkIsInInvoking = true,
            string loadingMsg = "加载中...")
        {
            if (checkIsInInvoking && IsInInvoking)
            {
                return false;
            }
            if (checkIsInInvoking)
            {
                IsInInvoking = true;
            }
            try
            {
                if (checkLoadSign && !IsLoadSuccess)
                {
                    await ShowError("页面加载失败，请重新进入");
                    return false;
                }
                bool isOK;
                if (confirmMsg.IsNullOrEmpty())
                {
                    isOK = await InvokeInLoadingInternal(func, loadingMsg);
                    if (isOK && funcAfterSuccess != null)
                    {
                        await funcAfterSuccess.Invoke();
                    }
                    return isOK;
                }
                // 确认框展示
                var result = await Alert(new DialogParameter { Title = confirmTitle, Message = confirmMsg, Type = confirmType });
                if (result)
                {
                    // 确定执行
                    // 操作执行
                    isOK = await InvokeInLoadingInternal(func, loadingMsg);
                    if (isOK && funcAfterSuccess != null)
                    {
                        await funcAfterSuccess.Invoke();
                    }
                    return isOK;
                }
                else
                {
                    // 取消
                    if (funcAfterConfirmNo != null)
                    {
                        await InvokeInternal(funcAfterConfirmNo);
                    }
                    return false;
                }
            }
            finally
            {
                if (checkIsInInvoking)
                {
                    IsInInvoking = false;
                }
            }
        }

        /// <summary>
        /// 延迟执行，建议 Render、RenderCompleted 中执行 Task，比 Render、RenderCompleted 先执行，
        /// 导致InvokeAsync操作取消打开 Loading页面，由于 ReturnValueAsync 还未监听，导致 Loading 页面不退出
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        protected async void InvokeDelay(Func<Task> func, int millisecondsDelay = 100)
        {
            await Task.Delay(millisecondsDelay);
            await func();
        }

        /// <summary>
        /// Shows the ticket-success dialog and then runs funcYes if it is confirmed or funcNo
        /// otherwise; a null callback is skipped. There is no re-entry guard and no exception
        /// handling here.
        /// </summary>
        protected async Task InvokeAfterTicketSuccess(string message, string ticketNo, Func<Task> funcYes, Func<Task> funcNo)
        {
            var confirmResult = await Alert(
                new DialogParameter
                {
                    Message = message,
                    TicketNo = ticketNo,
                    Type = DialogType.TicketSuccess
                });
            if (confirmResult)
            {
                if (funcYes != null)
                {
                    await funcYes.Invoke();
                }
                return;
            }
            if (funcNo != null)
            {
                await funcNo.Invoke();
            }
        }

        /// <summary>
        /// A MessageException is logged as a warning and any other exception as an error; in both
        /// cases the message goes to the error snackbar and the result stays false.
        /// </summary>
        private async Task<bool> InvokeInternal(Func<Task> func)
        {
            bool ret = false;
            try
            {
                // 执行操作
                await func();
                ret = true;
            }
            catch (MessageException ex)
            {
                LogUtil.Warn(ex.ToString());
                await ShowError(ex.Message);
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex);
                await ShowError(ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Races the action against a 200 ms timer, with invokeTask as a one-shot gate that only
        /// the first TrySetResult wins. If func takes 50 ms, its TrySetResult wins, the
        /// registration is disposed before firing, loadingTask stays null and no overlay appears.
        /// If func takes 1 s, the timer callback wins at 200 ms and shows the overlay; afterwards
        /// the method waits on loadingTask so that reference is set before the finally block closes
        /// it.
        /// </summary>
        private async Task<bool> InvokeInLoadingInternal(Func<Task> func, string msg = "加载中...")
        {
            OverlayComReference reference = null;
            bool ret = false;
            try
            {
                // loadingTask stays null unless the timer callback actually runs.
                TaskCompletionSource invokeTask = new(), loadingTask;
                loadingTask = null;
                // 放 200ms 执行操作，如果还没执行完，才显示 loading
                using var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(200));
                // 放延迟 200ms 后展示 Loading 页面
                var ctr = cts.Token.Register(async () =>
                {
                    loadingTask = new();
                    if (invokeTask.TrySetResult())
                    {
                        reference = await OverlayCompService.ShowAsync<LoadingComp>(
                            new Dictionary<string, object>
                            {
                                [nameof(LoadingComp.TipMsg)] = msg
                            },
                            new OverlayOptions
                            {
                                AutoClose = false
                            });
                    }
                    loadingTask.TrySetResult();
                });
                try
                {
                    // 执行操作
                    ret = await InvokeInternal(func);
                    // 操作执行完毕，通知还未展示的 Loading 不再展示
                    invokeTask.TrySetResult();
                }
                finally
                {
                    // Disposing the registration waits for a callback that is already executing to
                    // return. After this line, either the callback never ran or loadingTask has
                    // already been assigned, which makes the null check below reliable.
                    await ctr.DisposeAsync();
                }
                // Either the action or the callback has already completed this task, so the await
                // returns at once.
                await invokeTask.Task;
                if (loadingTask != null)
                {
                    // Waits until ShowAsync has returned and reference is set, so the overlay is
                    // not left open.
                    await loadingTask.Task;
                }
            }
            finally
            {
                // reference stays null when the action finished before the overlay was shown.
                if (reference != null)
                {
                    // 操作执行完毕，关闭 Loading 框
                    await reference.Close(OverlayResult.Ok(true));
                }
            }
            return ret;
        }

        /// <summary>
        /// Shows an information-only dialog without a cancel button and discards the result.
        /// </summary>
        protected async Task Alert(string msg, string title = "提示", bool showHeader = true)
        {
            await Alert(new DialogParameter { Title = title, Message = msg, ShowHeader = showHeader, ShowCancelBtn = false });
        }

        /// <summary>
        /// GetParameter maps the dialog settings to a dialog type and its parameters; the returned
        /// bool is the user's choice.
        /// </summary>
        protected async Task<bool> Alert(DialogParameter parameter)
        {
            var dialogParameter = parameter.GetParameter();
            return await OverlayCompService.ShowDialogAsync(dialogParameter.DialogType, dialogParameter.Parameter);
        }

        /// <summary>
        /// Opens the countdown page and returns a handle: Result waits for the page's bool return
        /// value, and Stop ends the countdown only if the overlay really is a CountDownLoadingComp.
        /// </summary>
        protected async Task<CountDownReference> CountDown(int duration, Func<Task> onStop, string tipMsg = "加载中...", int canCancelSecond = 0)
        {
            var reference = await OverlayCompService.ShowPageAsync<CountDownLoadingComp>(new Dictionary<string, object>
            {
                [nameof(CountDownLoadingComp.TipMsg)] = tipMsg,
                [nameof(CountDownLoadingComp.Duration)] = duration,
                [nameof(CountDownLoadingComp.CanCancelSecond)] = canCancelSecond,
                [nameof(CountDownLoadingComp.OnStop)] = onStop
            }, true);

            return new CountDownReference
            {
                Result = reference.GetReturnValueAsync<bool>(),
                Stop = () =>
                {
                    if ((reference.OverlayComp as CountDownLoadingComp) is CountDownLoadingComp countDownLoadingComp)
                    {
                        countDownLoadingComp.Stop();
                    }
                    return Task.CompletedTask;
                }
            };
        }

        /// <summary>
        /// 原来数据已获取 10 条，下一次获取第一页 10 条（返回 totalCount = 16），
        /// requestDate.pageNumber = 1
        /// 新数据覆盖掉原来的数据，pageData.pageNumber = 1
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pageData">总的已经获取的数据</param>
        /// <param name="appendData">本次获取的数据</param>
        /// <param name="requestData">请求数据</param>
        /// <returns></returns>
        protected PageData<T> RefreshPageData<T>(PageData<T> pageData, PageData<T> appendData, BasePageRequest requestData)
        {
            if (requestData.pageNumber == 1)
            {
                pageData = appendData;
            }
            else
            {
                pageData.list.AddRange(appendData.list);
                pageData.pageNumber = appendData.pageNumber;
                pageData.pageSize = appendData.pageSize;
                pageData.totalCount = appendData.totalCount;
                pageData.pageCount = appendData.pageCount;
            }
            return pageData;
        }

        /// <summary>
        /// 原来数据已获取 10 条，下一次获取第一页 10 条（返回 totalCount = 16），
        /// requestDate.pageNumber = 1
        /// 新数据覆盖掉原来的数据，pageData.pageNumber = 1
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pageData">总的已经获取的数据</param>
        /// <param name="appendData">本次获取的数据</param>
        /// <param name="step">每次获取的数据步长，负数代表覆盖操作，正数代表是加载更多，例如： 一次 20 条</param>
        /// <returns></returns>
        protected PageData<T> RefreshPageData<T>(PageData<T> pageData, PageData<T> appendData, int step)
        {
            if (step < 0)
            {
                pageData = appendData;
            }
            else
            {
                pageData.list.AddRange(appendData.list);
                pageData.pageNumber = appendData.pageNumber;
                pageData.pageSize = appendData.pageSize;
                pageData.totalCount = appendData.totalCount;
                pageData.pageCount = appendData.pageCount;
            }
            return pageData;
        }

        /// <summary>
        /// Looks up the sign that GetSign returns for type in the logged-in user's view
        /// permissions; CanEditPrice does the same with the edit permissions.
        /// </summary>
        protected bool CanViewPrice(PriceType type)
        {
            var typeSign = type.GetSign();
            return BusinessConsts.LoginUser.ViewPriceAuth.Contains(typeSign);
        }

        protected bool CanEditPrice(PriceType type)
        {
            var typeSign = type.GetSign();
            return BusinessConsts.LoginUser.EditPriceAuth.Contains(typeSign);
        }

        /// <summary>
        /// Override hook for subclasses that need cleanup; the public DisposeAsync always passes
        /// true.
        /// </summary>
        protected virtual ValueTask DisposeAsync(bool disposing)
        {
            return ValueTask.CompletedTask;
        }

        public async ValueTask DisposeAsync()
        {
            await DisposeAsync(true);
        }

        /// <summary>
        /// Converts the Android status_bar_height resource from pixels to device-independent units,
        /// for example 72 px at density 3 gives 24. It returns 0 when the resource is not found.
        /// </summary>
        public virtual int GetStatusBarHeight()
        {
            var context = Android.App.Application.Context;
            int resId = context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resId <= 0)
                return 0;
            int pixelHeight = context.Resources.GetDimensionPixelSize(resId);
            float density = (float)DeviceDisplay.MainDisplayInfo.Density;
            return (int)(pixelHeight / density);
        }

        /// <summary>
        /// Uses binary units with two decimals: 1536 gives "1.50 KB" and 1048576 gives "1.00 MB".
        /// The 1024*1024*1024 limit still fits in an int.
        /// </summary>
        public string FormatFileSize(long size)
        {
            if (size < 1024)
            {
                // 小于 1KB
                return $"{size} B";
            }
            else if (size < 1024 * 1024)
            {
                // 小于 1MB
                return $"{(size / 1024.0):F2} KB";
            }
            else if (size < 1024 * 1024 * 1024)
            {
                // 小于 1GB
                return $"{(size / (1024.0 * 1024)):F2} MB";
            }
            else
            {
                // 大于等于 1GB
                return $"{(size / (1024.0 * 1024 * 1024)):F2} GB";
            }
        }

        protected void ConsoleLog(string msg)
        {
            LogUtil.ConsoleLog(msg);
        }

        /// <summary>
        /// Non-URL input is returned unchanged. For a URL, the user's OSS domain is removed and the
        /// leading slashes are trimmed, so the domain followed by a slash and a/b.png gives
        /// a/b.png.
        /// </summary>
        protected string GetRelativePath(string fullFileName)
        {
            if (fullFileName.IsNullOrEmpty())
            {
                return string.Empty;
            }
            if (!fullFileName.StartsWith("http"))
            {
                return fullFileName;
            }
            var relativePath = fullFileName.Replace(BusinessConsts.LoginUser?.OSSAccessDomain ?? string.Empty, string.Empty).TrimStart('/');
            return relativePath;
        }

        /// <summary>
        /// Inverse of GetRelativePath: values that are already URLs are returned unchanged, and
        /// other values are joined to the OSS domain with Path.Combine, which inserts a separator
        /// when the domain lacks one.
        /// </summary>
        protected string GetAbsolutePath(string fileName)
        {
            if (fileName.IsNullOrEmpty())
            {
                return string.Empty;
            }
            if (fileName.StartsWith("http"))
            {
                return fileName;
            }
            var absolutePath = Path.Combine(BusinessConsts.LoginUser?.OSSAccessDomain ?? string.Empty, fileName);
            return absolutePath;
        }

        /// <summary>
        /// When this is thrown inside an action run by Invoke, InvokeInternal logs it as a warning
        /// and shows its message to the user.
        /// </summary>
        protected void ThrowMsgEx(string msg)
        {
            throw MessageException.GetException(msg);
        }

        /// <summary>
        /// Guard helper that throws the message exception only when isThrow is true.
        /// </summary>
        protected void ThrowMsgExIF(bool isThrow, string msg)
        {
            if (isThrow)
            {
                ThrowMsgEx(msg);
            }
        }

        /// <summary>
        /// 乘法运算,保留 2 位小数
        /// </summary>
        /// <param name="items">运算数组</param>
        protected decimal Multiply2Fix(params decimal[] items)
        {
            return MathUtil.Multiply2Fix(items);
        }

        /// <summary>
        /// 乘法运算,保留 4 位小数
        /// </summary>
        /// <param name="items">运算数组</param>
        protected decimal Multiply4Fix(params decimal[] items)
        {
            return MathUtil.Multiply4Fix(items);
        }

        /// <summary>
        /// 除法运算,保留 4 位小数
        /// </summary>
        /// <param name="divisor">除数</param>
        /// <param name="dividend">被除数</param>
        /// <param name="dividendWhenZore">被除数为 0 时默认返回值</param>
        protected decimal Divide4Fix(decimal divisor, decimal dividend, decimal dividendWhenZore = 1)
        {
            return MathUtil.Divide4Fix(divisor, dividend, dividendWhenZore);
        }
    }
}
