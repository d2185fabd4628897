/*
 * Dialog that asks the user to confirm something and closes with Yes from Submit or No from
 * Cancel. Its parameters set the message, as text or as a fragment, and choose which buttons show
 * and what they say.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class ConfirmDialogComp : BaseDialog<BootstrapBlazor.Components.DialogResult>
{
    [Parameter] public string Message { get; set; }

    [Parameter] public RenderFragment MessageFragment { get; set; }

    [Parameter] public bool ShowCancel { get; set; }

    [Parameter] public bool ShowConfirm { get; set; }

	[Parameter] public string ConfirmText { get; set; }

	[Parameter] public string CancelText { get; set; }

	/// <summary>
	/// 确认（回车键同）
	/// </summary>
	public override Task Submit()
	{
		// The base dialog's Close is called with Yes, the result the caller gets for a
		// confirmation.
		return Close(DialogResult.Yes);
	}

	/// <summary>
	/// 取消
	/// </summary>
	private Task Cancel()
	{
		return Close(DialogResult.No);
	}
}
