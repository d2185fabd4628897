/*
 * Dialog component with a static counter and a static list of sizes, both shared by every
 * instance.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class TestDialogComp : BaseDialog<BootstrapBlazor.Components.DialogResult>
{
	static int index = 1;
	static List<BootstrapBlazor.Components.Size> sizes = new List<BootstrapBlazor.Components.Size>();
}
