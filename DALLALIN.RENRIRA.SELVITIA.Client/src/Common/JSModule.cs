/*
 * Wraps a JavaScript module reference and forwards calls to it through overloads that take no
 * limit, a timeout or a cancellation token. The plain and timeout overloads both pass through to
 * the token overload, which copies the arguments and calls the module. Void calls catch every
 * exception, including cancellation, so a failed or timed-out JS function still returns normally.
 * Typed calls let JS errors and cancellation reach the caller. Disposing the wrapper disposes the
 * module and ignores any error from that.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.JSInterop;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public class JSModule : IAsyncDisposable
{
    /// <summary>
    /// 引用的JS代码集合
    /// </summary>
    public IJSObjectReference Module { [return: NotNull] get; }

    public JSModule(IJSObjectReference jSObjectReference)
    {
        // A null reference is rejected here, so Module can be used without null checks for the
        // object's whole lifetime.
        Module = jSObjectReference ?? throw new ArgumentNullException(nameof(jSObjectReference));
    }

    /// <summary>
    /// 调用js函数
    /// </summary>
    /// <param name="identifier">函数名称</param>
    /// <param name="args">函数参数</param>
    /// <returns></returns>
    public virtual ValueTask InvokeVoidAsync(string identifier, params object?[]? args)
    {
        return InvokeVoidAsync(identifier, CancellationToken.None, args);
    }

    /// <summary>
    /// 调用js函数
    /// </summary>
    /// <param name="identifier">函数名称</param>
    /// <param name="timeout">超时时间</param>
    /// <param name="args">函数参数</param>
    /// <returns></returns>
    public virtual async ValueTask InvokeVoidAsync(string identifier, TimeSpan timeout, params object?[]? args)
    {
        // Timeout.InfiniteTimeSpan creates no source, so the call has no limit. Any other value,
        // such as 3 seconds, cancels the token after 3 seconds. The using disposes the source once
        // the awaited call finishes.
        using var cts = timeout == Timeout.InfiniteTimeSpan ? null : new CancellationTokenSource(timeout);
        var cancellationToken = cts?.Token ?? CancellationToken.None;
        await InvokeVoidAsync(identifier, cancellationToken, args);
    }

    /// <summary>
    /// 调用js函数
    /// </summary>
    /// <param name="identifier">函数名称</param>
    /// <param name="cancellationToken">令牌</param>
    /// <param name="args">函数参数</param>
    /// <returns></returns>
    public virtual async ValueTask InvokeVoidAsync(string identifier, CancellationToken cancellationToken = default, params object?[]? args)
    {
        // Copying into a new list turns a null args into an empty array, so the module always
        // receives a non-null argument list.
        List<object?> paras = new List<object?>();
        if (args is not null)
        {
            paras.AddRange(args);
        }
        // Every exception from the JS call is caught and dropped here, so callers get no signal
        // that the function failed or was cancelled.
        try
        {
            await Module.InvokeVoidAsync(identifier, cancellationToken, paras.ToArray());
        }
        catch
        {
        }
    }

    /// <summary>
    /// 调用js函数
    /// </summary>
    /// <param name="identifier">函数名称</param>
    /// <param name="args">函数参数</param>
    /// <returns></returns>
    public virtual ValueTask<TValue?> InvokeAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TValue>(string identifier, params object?[]? args)
    {
        return this.InvokeAsync<TValue>(identifier, CancellationToken.None, args);
    }

    /// <summary>
    /// 调用js函数
    /// </summary>
    /// <param name="identifier">函数名称</param>
    /// <param name="timeout">超时时间</param>
    /// <param name="args">函数参数</param>
    /// <returns></returns>
    public virtual async ValueTask<TValue?> InvokeAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TValue>(string identifier, TimeSpan timeout, params object?[]? args)
    {
        // The timeout is handled as in the void overload, but this path has no catch, so an
        // expired timeout reaches the caller as an exception.
        using var cts = timeout == Timeout.InfiniteTimeSpan ? null : new CancellationTokenSource(timeout);
        var cancellationToken = cts?.Token ?? CancellationToken.None;
        return await this.InvokeAsync<TValue>(identifier, cancellationToken, args);
    }

    /// <summary>
    /// 调用js函数
    /// </summary>
    /// <param name="identifier">函数名称</param>
    /// <param name="cancellationToken">令牌</param>
    /// <param name="args">函数参数</param>
    /// <returns></returns>
    public virtual async ValueTask<TValue?>
        InvokeAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TValue>(string identifier, CancellationToken cancellationToken = default, params object?[]? args)
    {
        List<object?> paras = new List<object?>();
        if (args is not null)
        {
            paras.AddRange(args);
        }
        return await Module.InvokeAsync<TValue>(identifier, cancellationToken, paras.ToArray());     
    }

    protected virtual async ValueTask DisposeAsyncCore(bool disposing)
    {
        if (disposing)
        {
            // Any error while disposing the module is ignored, so DisposeAsync always completes.
            try
            {
                await this.Module.DisposeAsync();
            }
            catch { }
        }
    }

    public async ValueTask DisposeAsync()
    {
        await DisposeAsyncCore(true);
        GC.SuppressFinalize(this);
    }
}
