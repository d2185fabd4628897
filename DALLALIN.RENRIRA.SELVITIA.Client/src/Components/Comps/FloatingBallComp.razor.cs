/*
 * Floating button driven by a JavaScript module. Initialization passes the element Id, the Interop
 * object and the name of ClickCallback, so the script can call back into .NET when the button is
 * clicked. Each click runs a barcode scan. An empty result is dropped, and a non-empty one is
 * logged and forwarded through ScanValueChanged, but only when a parent has attached a handler.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    /// <summary>
    /// 悬浮球
    /// </summary>
    [ModuleAutoLoader(JSObjectReference = true)]
    public partial class FloatingBallComp : BaseModuleComp
    {
        #region 参数

        /// <summary>
        /// 值修改事件
        /// </summary>
        [Parameter]
        public EventCallback<string> ScanValueChanged { get; set; }

        #endregion


        #region 方法

        protected override Task InvokeInitAsync()
        {
            // Passes the method name with nameof, so renaming ClickCallback keeps the name the
            // script uses in step.
            return InvokeVoidAsync("init", Id, Interop, nameof(ClickCallback));
        }

        /// <summary>
        /// 点击回调
        /// </summary>
        [JSInvokable]
        public async Task ClickCallback()
        {
            // Awaits the scan before forwarding anything, so the parent only ever receives a
            // finished result.
            var res = await BarcodeReader.Scanning();

            await KeyInput(res);
        }

        #endregion


        #region 事件

        private async Task KeyInput(string value)
        {
            if (StringExtend.IsNullOrEmpty(value))
            {
                return;
            }

            // Without a handler the scanned value is neither logged nor forwarded.
            if (ScanValueChanged.HasDelegate)
            {
                LogUtil.ConsoleLog($"扫码输入：{value}");
                //输入查询
                await ScanValueChanged.InvokeAsync(value);
            }
        }

        #endregion
    }
}
