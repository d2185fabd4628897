/*
 * Reason picker that builds its option list once, when the component is initialized. The chosen
 * option is held in SelectedReason.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class ReasonSelectComp : ComponentBase
{
	private List<BaseParameter> reasonList;
	[Parameter] public string ReasonCode { get; set; }

	public BaseParameter SelectedReason { get; set; }

	/// <summary>
	/// 原因列表：基础参数中编码为 ReasonCode 的分类下启用的原因
	/// </summary>
	protected override Task OnInitializedAsync()
	{
		// Only entries whose Enabled equals 1 are kept, and they are sorted by OrderNo.
		reasonList = BaseParameterUtils.GetDetailReason(ReasonCode).FindAll(x => x.Enabled == 1).OrderBy(x => x.OrderNo).ToList();
		return base.OnInitializedAsync();
	}
}
