/*
 * Layout component whose code-behind supplies an injected NavigationManager, the framework service
 * for reading and changing the current route.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
namespace DALLALIN.RENRIRA.AndroidClient.Shared
{
    public partial class SecondaryLayout : LayoutComponentBase
    {
        [Inject]
        private NavigationManager navigationManager { get; set; }
    }
}
