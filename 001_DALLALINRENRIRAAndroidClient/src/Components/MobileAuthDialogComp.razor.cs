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
}
