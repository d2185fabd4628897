using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Takeout
{
	public partial class TakeoutRejectDialog : BaseDialog<DialogResult>
	{
		/// <summary>
		/// Order has no default, so it is null unless the parent dialog caller sets it.
		/// </summary>
		[Parameter]
		public TakeoutOrder Order { get; set; }
		/// <summary>
		/// 原因选择控件
		/// </summary>
		private ReasonSelectComp reasonControl;
		/// <summary>
		/// 退单原因
		/// </summary>
		private string refundReason;
	}

}
