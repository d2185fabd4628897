using AndroidX.Core.Content;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using Microsoft.JSInterop;


#nullable disable
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Dialogs
{
[Layout(typeof(NormalLayout))]
public class Upgrade : BaseDialog<BootstrapBlazor.Components.DialogResult>
{
	private int progressPrec;
	private bool isDownloading;
	/// <summary>
	/// Nullable analysis is off in this file, so errMsg is null until set and the compiler gives no
	/// warning.
	/// </summary>
	private string errMsg;
	private DateTime lastChangeStateTime;


	[Microsoft.AspNetCore.Components.Parameter]
	public VersionObject Version { get; set; } = default!;


	[Inject]
	private BusinessDataService businessDataService { get; set; } = null!;
}
}
