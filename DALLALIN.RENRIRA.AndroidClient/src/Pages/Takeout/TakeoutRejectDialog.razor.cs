/*
 * Dialog that rejects a takeout order with a reason. Typed text is used when it is filled in;
 * otherwise the reason picked in the control is used. The dialog closes with Yes once the reject
 * call returns a result.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Takeout
{
	public partial class TakeoutRejectDialog : BaseDialog<DialogResult>
	{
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

		/// <summary>
		/// 外卖拒单原因（基础参数分类编码）
		/// </summary>
		private const string ReasonCode = "TAKEOUT_REFUSE";

		/// <summary>
		/// 拒单：填写的原因优先，否则取选择的原因
		/// </summary>
		public override async Task Submit()
		{
			// Typed text wins and is trimmed; for example, " out of stock " plus a picked reason
			// gives "out of stock". The control may still be null before it renders.
			var reason = string.IsNullOrWhiteSpace(refundReason) ? reasonControl?.SelectedReason?.Name : refundReason.Trim();
			if (string.IsNullOrWhiteSpace(reason))
			{
				await AlertDialog.ShowErrorMessage("请选择或填写拒单原因");
				return;
			}
			var result = await Invoke(() => new TakeoutApi().TakeoutOrderReject(Order.Id, reason));
			// A null result leaves the dialog open for another try.
			if (result != null)
			{
				await Close(DialogResult.Yes);
			}
		}
	}

}
