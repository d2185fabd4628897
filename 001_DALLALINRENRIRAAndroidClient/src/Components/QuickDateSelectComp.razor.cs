using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Text.Json;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class QuickDateSelectComp : BaseComponent
{
    /// <summary>
    /// Both dates arrive in one tuple, so one call delivers them.
    /// </summary>
    [Parameter] public EventCallback<(DateTime, DateTime)> SelectedChanged { get; set; }
}
