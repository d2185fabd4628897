/*
 * Layout base that registers a JavaScript focus check with KeyService when the layout starts. It
 * also supplies the theme that the provider markup hands to MudThemeProvider.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout
{
    public partial class BaseLayout : LayoutComponentBase
    {
        [Inject]
        KeyService KeyService { get; set; }
        [Inject]
        IJSRuntime JSRuntime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Passes the IsInputFoucs delegate to KeyService before base initialization. The
            // delegate runs only when KeyService calls it.
            KeyService.InitFoucsMonitoring(IsInputFoucs);
            await base.OnInitializedAsync();
        }

        private async Task<bool> IsInputFoucs()
        {
            // Calls a JavaScript function named isInputFocus, which must exist in the page, and
            // reads its result as a bool.
            return await JSRuntime.InvokeAsync<bool>("isInputFocus");
        }

        /// <summary>
        /// Only the light palette's Primary colour is set; every other theme value keeps MudTheme
        /// and PaletteLight defaults.
        /// </summary>
        MudTheme CustomTheme
        {
            get
            {
                var m = new MudTheme();
                m.PaletteLight = new PaletteLight()
                {
                    Primary = "#00bab4"
                };
                return m;
            }
        }
    }
}
