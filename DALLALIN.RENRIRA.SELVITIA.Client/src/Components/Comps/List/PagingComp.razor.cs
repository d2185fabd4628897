/*
 * Wraps a list in a scroll container that a JavaScript module drives through callbacks on this
 * component. A pull-down calls OnPaging with -1 and a pull-up calls it with 1; what each direction
 * loads is left to the caller. Scroll positions are forwarded to OnScroll when it is set. The
 * markup provides the wrapper carrying Id, plus fixed pull-down and pull-up indicator blocks
 * around the caller's ChildContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;

[ModuleAutoLoader(null, JSObjectReference = true)]
public class PagingComp : BaseModuleComp
{
    [Parameter]
    public Func<int, Task> OnPaging { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public Func<object, Task> OnScroll { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// The scroll callback name is passed only when OnScroll is set at the moment init runs, so
    /// only then can the module report scrolls.
    /// </summary>
    protected override Task InvokeInitAsync()
    {
        if (OnScroll != null)
        {
            return InvokeVoidAsync("init", Id, Interop, "PullingDownCallback", "PullingUpCallback", "ScrollCallback");
        }
        return InvokeVoidAsync("init", Id, Interop, "PullingDownCallback", "PullingUpCallback");
    }

    [JSInvokable]
    public Task PullingDownCallback()
    {
        // -1 tells OnPaging that the list was pulled down.
        return OnPaging?.Invoke(-1);
    }

    [JSInvokable]
    public Task PullingUpCallback()
    {
        // 1 tells OnPaging that the list was pulled up.
        return OnPaging?.Invoke(1);
    }

    [JSInvokable]
    public async Task ScrollCallback(object point)
    {
        // Checked again because the OnScroll parameter may change after init.
        if (OnScroll != null)
        {
            await OnScroll(point);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Must match the Id handed to the module's init.
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", "bs-wrapper " + Class);
        builder.AddAttribute(3, "b-u8x5pvkx2v");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "bs-scroller");
        builder.AddAttribute(6, "b-u8x5pvkx2v");
        // Fixed pull-down indicator with before, loading and success state blocks; ChildContent
        // sits between it and the pull-up indicator.
        builder.AddMarkupContent(7, "<div class=\"bs-pulldown\" b-u8x5pvkx2v><div class=\"bs-pulldown__before\" b-u8x5pvkx2v><span b-u8x5pvkx2v>下拉刷新</span></div>\r\n            <div class=\"bs-pulldown__loading\" b-u8x5pvkx2v><span b-u8x5pvkx2v>加载中...</span></div>\r\n            <div class=\"bs-pulldown__success\" b-u8x5pvkx2v><span b-u8x5pvkx2v>刷新成功</span></div></div>\r\n        ");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "bs-list");
        builder.AddAttribute(10, "b-u8x5pvkx2v");
        builder.AddContent(11, ChildContent);
        builder.CloseElement();
        builder.AddMarkupContent(12, "\r\n        ");
        builder.AddMarkupContent(13, "<div class=\"bs-pullup\" b-u8x5pvkx2v><div class=\"bs-pullup__before\" b-u8x5pvkx2v><span b-u8x5pvkx2v>上拉加载</span></div>\r\n            <div class=\"bs-pullup__loading\" b-u8x5pvkx2v><span b-u8x5pvkx2v>加载中...</span></div></div>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
