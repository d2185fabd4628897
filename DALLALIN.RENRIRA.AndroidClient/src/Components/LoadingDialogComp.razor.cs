/*
 * Partial code-behind holding a BootstrapBlazor Modal reference, a tip message string and a
 * visibility flag.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class LoadingDialogComp : BaseComponent
{
	private Modal tipModal;
	private string tipMsg;
	private bool tipModalVisible;
}
