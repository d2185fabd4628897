using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class KeyInputComp : BaseComponent, IDisposable
{
    [Parameter] public int Length { get; set; }

    [Parameter] public string Value { get; set; }

    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    [Parameter] public bool Disable { get; set; }

	[Parameter] public bool CheckRangeText { get; set; }

    public void Dispose()
    {
    }
}
