/*
 * Keeps rendered dialog components in a concurrent queue and shows common dialogs through the
 * generic ShowDialog. Components add themselves with AddDialog and leave with RemoveDialog when
 * released. Error messages become confirm dialogs that show only the confirm button. Loading hands
 * back the component as soon as it has rendered instead of waiting for it to close.
 */
using BootstrapBlazor.Components;
using Size = BootstrapBlazor.Components.Size;
using DALLALIN.RENRIRA.AndroidClient.Components;
using System.Collections.Concurrent;

namespace DALLALIN.RENRIRA.AndroidClient.Common;

/// <summary>
/// 弹窗管理类：弹窗池与常用弹窗（错误提示、确认、加载中）
/// </summary>
public partial class AlertDialog
{
    public AlertDialog()
    {
        _queueDialog = new ConcurrentQueue<DialogComp>();
    }

    /// <summary>
    /// 把渲染好的弹窗组件放入弹窗池
    /// </summary>
    /// <param name="dialog"></param>
    public void AddDialog(DialogComp dialog)
    {
        _queueDialog.Enqueue(dialog);
    }

    /// <summary>
    /// 从弹窗池中移除弹窗组件（组件释放时）
    /// </summary>
    /// <param name="dialog"></param>
    public void RemoveDialog(DialogComp dialog)
    {
        // ConcurrentQueue cannot remove an arbitrary item, so the queue is rebuilt without this
        // component and the field is replaced; an absent component leaves the contents unchanged.
        _queueDialog = new ConcurrentQueue<DialogComp>(_queueDialog.Where(x => x != dialog));
    }

    /// <summary>
    /// 错误提示
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public async Task ShowErrorMessage(string message)
    {
        // showCancel is false and showConfirm is true, so only the confirm button is requested.
        await ShowConfirm(message, "错误", false, true, Size.Small, "确认", "取消");
    }

    /// <summary>
    /// 错误提示
    /// </summary>
    /// <param name="exception"></param>
    /// <returns></returns>
    public Task ShowErrorMessage(Exception exception)
    {
        // Only the exception's Message is shown; its type and stack trace are not.
        return ShowErrorMessage(exception.Message);
    }

    /// <summary>
    /// 确认弹窗，返回用户的选择
    /// </summary>
    /// <returns></returns>
    public Task<DialogResult> ShowConfirm(string message, string title = "提示", bool showCancel = true, bool showConfirm = true, Size size = Size.Small, string confirmText = "确认", string cancelText = "取消")
    {
        // Parameter keys use nameof so they stay matched to ConfirmDialogComp's property names if
        // those are renamed.
        return ShowDialog<ConfirmDialogComp, DialogResult>(new DialogCompOption()
        {
            Title = title,
            Size = size,
            ComponentParamters = new Dictionary<string, object?>()
            {
                { nameof(ConfirmDialogComp.Message), message },
                { nameof(ConfirmDialogComp.ShowCancel), showCancel },
                { nameof(ConfirmDialogComp.ShowConfirm), showConfirm },
                { nameof(ConfirmDialogComp.ConfirmText), confirmText },
                { nameof(ConfirmDialogComp.CancelText), cancelText }
            }
        });
    }

    /// <summary>
    /// 显示加载弹窗，显示后返回弹窗组件，由调用方关闭
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public async Task<LoadingComp> Loading(string message = "加载中...")
    {
        // Completed from the render callback, which lets Loading return while the dialog is still
        // open.
        var shown = new TaskCompletionSource<LoadingComp>();
        var dialogTask = ShowDialog<LoadingComp, DialogResult>(new DialogCompOption()
        {
            ShowHeader = false,
            Size = Size.ExtraSmall,
            ComponentParamters = new Dictionary<string, object?>()
            {
                { nameof(LoadingComp.Message), message }
            }
        }, self =>
        {
            // TrySetResult keeps a repeated callback from throwing.
            shown.TrySetResult(self);
            return Task.CompletedTask;
        });
        // 弹窗未能打开（例如弹窗池已用完）时，抛出它的异常
        if (await Task.WhenAny(shown.Task, dialogTask) == dialogTask)
        {
            await dialogTask;
        }
        // Returns the rendered component; the caller must close it.
        return await shown.Task;
    }
}
