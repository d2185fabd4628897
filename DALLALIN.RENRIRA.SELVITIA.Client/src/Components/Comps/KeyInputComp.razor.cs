/*
 * Registers with KeyService on init and rebuilds the typed text from each batch of keys the
 * service reports. When the batch ends with Enter, it raises OnKeyInput with that text. It
 * unregisters on disposal.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public class KeyInputComp : BaseComp
    {
        [Parameter]
        public EventCallback<string> OnKeyInput { get; set; }

        protected override async Task OnInitializedAsync()
        {
            KeyService.RegisterKeyInputCallback(this, InputCallback);

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Back and Delete both remove the last character, and other function keys are ignored. For
        /// example, non-function keys A and B, then Back, then C give "AC".
        /// </summary>
        private async Task InputCallback(List<InputKey> keys)
        {
            var str = string.Empty;

            foreach (var key in keys)
            {
                if (key.IsFunctionKey == false)
                {
                    str += key.Value;
                }
                else
                {
                    if (key.Code == MauiKeyCode.Back || key.Code == MauiKeyCode.Delete)
                    {
                        if (str.IsNullOrEmpty() == false)
                        {
                            str = str.Substring(0, str.Length - 1);
                        }
                    }
                }
            }

            // InvokeAsync runs the callback on the component's dispatcher, which matters if the
            // key batch arrives from outside it.
            await InvokeAsync(async () =>
            {
                var lastKey = keys.LastOrDefault();

                if (lastKey?.Code == MauiKeyCode.Enter)
                {
                    if (OnKeyInput.HasDelegate)
                    {
                        await OnKeyInput.InvokeAsync(str);
                    }
                }
            });
        }

        protected override async ValueTask DisposeAsync(bool disposing)
        {
            // Unregistering stops the service from calling back into a disposed component.
            KeyService.UnRegisterKeyInputCallback(this);

            GC.SuppressFinalize(this);

            await base.DisposeAsync(disposing);
        }
    }
}
