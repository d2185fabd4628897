/*
 * Receives a Url and a Title from the parent component and has a NavigationManager injected, the
 * framework service for reading and changing the current route.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using Android.Views;
using Android.Runtime;

namespace DALLALIN.RENRIRA.AndroidClient.Shared
{
    public partial class GoBackNav : ComponentBase
    {
        [Parameter]
        public string Url { get; set; }
        [Parameter]
        public string Title { get; set; }
        [Inject]
        private NavigationManager navigationManager { get; set; }
    }
}
