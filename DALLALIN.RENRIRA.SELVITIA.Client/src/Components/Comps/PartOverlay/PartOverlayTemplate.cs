/*
 * Wraps MudOverlay and owns the Visible flag that callers change through Show, Close and Toggle.
 * Each of these only sets the flag, and MudOverlay receives the new value on this component's next
 * render. When MudOverlay changes visibility itself, VisibleChanged writes the value back here.
 * MudOverlay's own OnClosed is routed through Closed to this component's OnClosed parameter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay
{
    /// <summary>
    /// 部分覆盖层模板
    /// </summary>
    public class PartOverlayTemplate : BaseComp
    {
        [Parameter]
        public bool Absolute { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// 关闭后回调
        /// </summary>
        [Parameter]
        public EventCallback OnClosed { get; set; }

        /// <summary>
        /// 是否可视化
        /// </summary>
        public bool Visible { get; private set; }

        /// <summary>
        /// 是否自动关闭
        /// </summary>
        [Parameter]
        public bool AutoClose { get; set; } = true;

        private async Task Closed()
        {
            // Forwards only when a handler is bound, so an unbound OnClosed is skipped without
            // error.
            if(OnClosed.HasDelegate)
            {
                await OnClosed.InvokeAsync();
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        public Task Show()
        {
            Visible = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <returns></returns>
        public Task Close()
        {
            Visible = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// 切换
        /// </summary>
        /// <returns></returns>
        public Task Toggle()
        {
            Visible = !Visible;
            return Task.CompletedTask;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudOverlay>(0);
            builder.AddComponentParameter(1, "Class", Class);
            builder.AddComponentParameter(2, "Style", Style);
            builder.AddComponentParameter(3, "AutoClose", AutoClose);
            // Wrapped in an EventCallback with this component as receiver, so Blazor re-renders
            // this component after Closed completes.
            builder.AddComponentParameter(4, "OnClosed", EventCallback.Factory.Create(this, new Func<Task>(Closed)));
            builder.AddComponentParameter(5, "Absolute", Absolute);
            builder.AddComponentParameter(6, "DarkBackground", true);
            builder.AddComponentParameter(7, "Visible", Visible);
            // Keeps Visible in step when MudOverlay hides itself, for example through AutoClose.
            // Without it, the next render would pass the stale true value back to the overlay.
            builder.AddComponentParameter(8, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { Visible = value; }));
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(content =>
            {
                // The caller's ChildContent is nested inside MudOverlay's own ChildContent, so it
                // is drawn over the dark background requested just above.
                content.AddContent(10, ChildContent);
            }));
            builder.CloseComponent();
        }
    }
}
