using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class FloatNoKeyboardFinishedComp : BaseComponent
{
    [Parameter] public string Value { get; set; }

    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    [Parameter] public bool Disable { get; set; }

	/// <summary>
	/// A string callback separate from ValueChanged, so finishing is handled apart from value
	/// updates.
	/// </summary>
	[Parameter] public EventCallback<string> OnFinished { get; set; }

	[Parameter] public bool CheckRangeText { get; set; }
}
