/*
 * Handle for one open overlay, passed around with OverlayCompService. The service injects the
 * render fragment, the component and the MudOverlay after construction. Result is backed by a
 * TaskCompletionSource that Dismiss completes, so code awaiting Result or GetReturnValueAsync
 * resumes when the overlay is dismissed. Close goes back through the service.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components
{
    public class OverlayComReference
    {
        private readonly OverlayCompService _overlayCompService;

        public string Id { get; }

        /// <summary>
        /// 遮罩层组件
        /// </summary>
        public BaseOverlayComp OverlayComp { get; private set; }

        public MudOverlay Overlay { get; private set; }


        public RenderFragment RenderFragment { get; set; }
        /// <summary>
        /// 结果
        /// </summary>
        public Task<OverlayResult> Result => _resultCompletion.Task;

        /// <summary>
        /// 结果错误流
        /// </summary>
        private readonly TaskCompletionSource<OverlayResult> _resultCompletion = new();


        /// <summary>
        /// 渲染完成通知
        /// </summary>
        public TaskCompletionSource<bool> RenderCompleteTaskCompletionSource { get; } = new();

        public OverlayComReference(string id, OverlayCompService overlayCompService)
        {
            Id = id;
            _overlayCompService = overlayCompService;
        }

        public void InjectRenderFragment(RenderFragment rf)
        {
            RenderFragment = rf;
        }

        public void InjectOverlayComp(BaseOverlayComp comp)
        {
            OverlayComp = comp;
        }

        public void InjectOverlay(MudOverlay overlay)
        {
            Overlay = overlay;
        }

        /// <summary>
        /// 返回Object转为T类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public async Task<T> GetReturnValueAsync<T>()
        {
            var result = await Result;
            try
            {
                // Pattern matching yields default when Data is null or of another type. Example:
                // Data is the int 5 and T is string, so the result is null.
                return result?.Data is T t ? t : default;
            }
            catch (InvalidCastException)
            {
                return default;
            }
        }

        /// <summary>
        /// 回调组件返回的值
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool Dismiss(OverlayResult result)
        {
            // TrySetResult succeeds only once. The first result wins, and later calls return false
            // without changing Result.
            return _resultCompletion.TrySetResult(result);
        }
        
        /// <summary>
        /// 直接关闭组件
        /// </summary>
        public async Task Close()
        {
            await _overlayCompService.Close(this);
        }

        /// <summary>
        /// 直接关闭组件，并回调数据
        /// </summary>
        /// <param name="result"></param>
        public async Task Close(OverlayResult result)
        {
            await _overlayCompService.Close(this, result);
        }
    }
}
