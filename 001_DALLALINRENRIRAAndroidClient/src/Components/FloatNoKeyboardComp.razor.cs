using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class FloatNoKeyboardComp : BaseComponent
{
    [Parameter] public string Value { get; set; }

    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    [Parameter] public bool Disable { get; set; }

	[Parameter] public EventCallback<bool> DisableChanged { get; set; }

	[Parameter] public bool CheckRangeText { get; set; }
}
