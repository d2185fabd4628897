/*
 * Overlay that shows an indeterminate spinner with a tip message under it. It stays until its
 * owner closes it, because its keyboard hooks are overridden to do nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog
{
    public class LoadingComp : BaseOverlayComp
    {
        /// <summary>
        /// Shown under the spinner; defaults to a loading text.
        /// </summary>
        [Parameter] public string TipMsg { get; set; } = "加载中...";

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "loading");
            // Indeterminate, so it spins without a progress value.
            __builder.OpenComponent<MudProgressCircular>(3);
            __builder.AddComponentParameter(4, "Color", MudBlazor.Color.Inherit);
            __builder.AddComponentParameter(5, "Indeterminate", true);
            __builder.CloseComponent();
            __builder.AddMarkupContent(6, "\r\n    ");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "loading__text");
            __builder.AddContent(10, TipMsg);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        /// <summary>
        /// The four overrides are empty, so no key press can close the overlay.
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
    }
}
