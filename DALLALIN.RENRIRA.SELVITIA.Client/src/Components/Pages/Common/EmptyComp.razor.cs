/*
 * Parameters passed in by the parent: a BackUrl and a Title for the empty-state component.
 */
using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common
{
    public partial class EmptyComp : BaseComp
    {
        [Parameter] public string BackUrl { get; set; }
        
        [Parameter] public string Title { get; set; }
    }
}
