using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class ReasonSelectComp : ComponentBase
{
	private List<BaseParameter> reasonList;
	[Parameter] public string ReasonCode { get; set; }

	/// <summary>
	/// Not a [Parameter]: parents cannot set it through markup, only through a component reference.
	/// </summary>
	public BaseParameter SelectedReason { get; set; }

	protected override Task OnInitializedAsync()
	{
		return base.OnInitializedAsync();
	}
}
