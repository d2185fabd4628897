/*
 * Dialog that shows the loading text passed in as Message.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class LoadingComp : BaseDialog<BootstrapBlazor.Components.DialogResult>
{
	[Parameter] public string Message { get; set; }
}
