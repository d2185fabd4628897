/*
 * A dialog that asks for a mobile number and closes with it only after the length and digit check
 * passes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class MobileAuthDialogComp : BaseDialog<string>
{
	/// <summary>
	/// Field mobile and property Mobile hold separate values.
	/// </summary>
	private string mobile;

    private string Mobile { get; set; }

	private bool disabledKeyboardWhenPrintMember;

	/// <summary>
	/// 交回输入的手机号（11位数字）
	/// </summary>
	public override async Task Submit()
	{
		// The text in mobile is trimmed into Mobile first, so surrounding spaces do not count
		// toward the 11 characters.
		Mobile = mobile?.Trim();
		if (string.IsNullOrEmpty(Mobile) || Mobile.Length != 11 || !Mobile.All(char.IsDigit))
		{
			await AlertDialog.ShowErrorMessage("请输入11位手机号");
			return;
		}
		await Close(Mobile);
	}
}
