/*
 * Extension methods on NavigationManager that read query strings, navigate with a backUrl query
 * parameter, return the current path and track the current menu. The menu handler and the current
 * menu URL are static fields. Every NavigationManager in the process shares them.
 */
using System.Collections.Specialized;
using System.Web;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public static class NavigationManagerExtend
{
    #region BackUrl

    const string BackUrl = "backUrl";

    /// <summary>
    /// 获取导航返回链接
    /// </summary>
    /// <param name="self"></param>
    /// <param name="defBackUrl">默认值</param>
    /// <returns></returns>
    public static string GetBackUrl(this NavigationManager self, string defBackUrl)
    {
        // If the current URI has no backUrl parameter, defBackUrl is returned. For example,
        // "?id=3" with the default "home" gives "home".
        return self.QueryString().Get(BackUrl) ?? defBackUrl;
    }

    public static string? GetQueryString(this NavigationManager self, string key)
    {
        var queryStr = self.QueryString();
        return queryStr.Get(key);
    }

    public static NameValueCollection QueryString(this NavigationManager self)
    {
        var uri = self.ToAbsoluteUri(self.Uri);
        var query = HttpUtility.ParseQueryString(uri.Query);
        return query;
    }

    #endregion

    /// <summary>
    /// 导航到指定环境
    /// </summary>
    /// <param name="self">导航管理器</param>
    /// <param name="url">导航链接</param>
    /// <param name="backUrl">导航返回链接</param>
    /// <returns></returns>
    public static Task NavigateTo(this NavigationManager self, string url, string backUrl)
    {
        // A null or empty backUrl navigates to url unchanged. Otherwise backUrl is added as a
        // query parameter, so "detail" with "list" becomes "detail?backUrl=list".
        if (!backUrl.IsNullOrEmpty())
        {
            url = self.GetUriWithQueryParameters(url, new Dictionary<string, object?>() { { BackUrl, backUrl } });
        }
        self.NavigateTo(url);
        return Task.CompletedTask;
    } 

    /// <summary>
    /// 获取导航路径
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static string GetCurrentUrl(this NavigationManager self)
    {
        var uri = self.ToAbsoluteUri(self.Uri);
        // For a current path of /orders/list?x=1 this returns "orders/list": LocalPath drops the
        // query, and the leading slash is trimmed.
        return uri.LocalPath.TrimStart('/');
    }

    static Func<string, Task>? _handlerRenderMenu;
    
    /// <summary>
    /// 注册渲染菜单事件处理
    /// </summary>
    /// <param name="self"></param>
    /// <param name="handlerRenderMenu"></param>
    public static void RegisterRenderMenuHandler(this NavigationManager self,
        Func<string, Task> handlerRenderMenu)
    {
        // Only one handler is kept; registering again replaces the previous one.
        _handlerRenderMenu = handlerRenderMenu;
    }

    public static async Task SetCurMenu(this NavigationManager self, string url)
    {
        // Setting the same URL twice calls the handler only once. With no handler registered, only
        // the stored URL changes.
        if (_curMenuUrl != url)
        {
            _curMenuUrl = url;
            if (_handlerRenderMenu != null)
                await _handlerRenderMenu(url);
        }
    }

    private static string _curMenuUrl = string.Empty;
    
    public static string GetCurMenu(this NavigationManager self)
    {
        return _curMenuUrl;
    }
}
