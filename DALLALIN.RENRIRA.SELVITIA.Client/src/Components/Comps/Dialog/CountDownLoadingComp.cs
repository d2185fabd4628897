/*
 * Overlay that shows a spinner and a per-second countdown from Duration. A background loop
 * decrements LeaveTime and re-renders once a second. After CanCancelSecond seconds it reveals a
 * cancel button that calls Stop. The loop ends when Duration seconds pass or Stop sets IsStop. It
 * then runs OnStop and closes with true on the renderer's thread.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog
{
    public class CountDownLoadingComp : BaseOverlayComp
    {
        [Parameter] public string TipMsg { get; set; } = "加载中...";
        /// <summary>
        /// Seconds to count down; must be positive or the overlay closes at once.
        /// </summary>
        [Parameter] public int Duration { get; set; }
        /// <summary>
        /// Elapsed seconds before the cancel button appears; zero or less never shows it.
        /// </summary>
        [Parameter] public int CanCancelSecond { get; set; }
        [Parameter] public Func<Task>? OnStop { get; set; }

        private int LeaveTime { get; set; }
        /// <summary>
        /// Written by Stop and polled by the loop after each one-second delay, so stopping takes
        /// effect within about a second.
        /// </summary>
        private bool IsStop { get; set; }
        private bool ShowCancelBtn { get; set; }

        protected override async Task OnInitializedAsync()
        {
            if (Duration <= 0)
            {
                // A non-positive Duration shows an error and closes without starting the loop.
                await ShowError("持续时间必须大于0");
                await Close();
            }
            else
            {
                LeaveTime = Duration;
                // Runs on the thread pool, so every UI update inside goes through InvokeAsync.
                _ = Task.Run(Doing);
            }

            await base.OnInitializedAsync();
        }


        private async Task Doing()
        {
            // The token cancels itself after Duration seconds, bounding the loop even if Stop is
            // never called.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(Duration));

            var token = cts.Token;
            while (!token.IsCancellationRequested)
            {
                LeaveTime--;
                // Clamps the display at zero in case the loop runs a pass more than Duration.
                if (LeaveTime < 0)
                {
                    LeaveTime = 0;
                }

                // With Duration 10 and CanCancelSecond 3, the third pass leaves LeaveTime 7,
                // elapsed time is 3, and the button appears.
                ShowCancelBtn = CanCancelSecond > 0 && CanCancelSecond <= Duration - LeaveTime;

                await InvokeAsync(StateHasChanged);

                await Task.Delay(1000);

                if (IsStop)
                {
                    await cts.CancelAsync();
                }
            }

            // Both timeout and Stop reach this point, so OnStop runs and the result is true either
            // way.
            await InvokeAsync(async () =>
            {
                if (OnStop != null)
                {
                    await OnStop();
                }

                await Close(true);
            });
        }

        /// <summary>
        /// These four overrides are left empty so the overlay responds to no keys.
        /// </summary>
        protected override void RegisterKeyInputCallback()
        {
        }

        protected override void UnRegisterKeyInputCallback()
        {
        }

        protected override void OpenShortcutKey()
        {
        }

        protected override void CloseShortcutKey()
        {
        }

        public void Stop()
        {
            IsStop = true;
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "loading");
            __builder.OpenComponent<MudProgressCircular>(3);
            __builder.AddComponentParameter(4, "Color", MudBlazor.Color.Inherit);
            __builder.AddComponentParameter(5, "Indeterminate", true);
            __builder.CloseComponent();
            __builder.AddMarkupContent(6, "\r\n    ");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "loading__text");
            __builder.AddContent(10, TipMsg);
            __builder.AddContent(11, " ");
            __builder.AddContent(12, LeaveTime);
            __builder.AddMarkupContent(13, "秒");
            __builder.CloseElement();
            // The button exists only once the loop has set ShowCancelBtn.
            if (ShowCancelBtn)
            {
                __builder.OpenElement(14, "button");
                __builder.AddAttribute(15, "class", "cancel-btn");
                __builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Stop));
                __builder.AddMarkupContent(18, "<i class=\"iconfont icon-close-solid\"></i>");
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }
    }
}
