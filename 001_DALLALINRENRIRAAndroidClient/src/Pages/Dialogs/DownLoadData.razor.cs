using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using Microsoft.JSInterop;
using BootstrapBlazor.Components;

#nullable disable
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Dialogs
{

[Layout(typeof(NormalLayout))]
public class DownLoadData : BaseDialog<BootstrapBlazor.Components.DialogResult>
{
	private int progressPrec;
	/// <summary>
	/// Nullable analysis is off here, so both messages are null until assigned.
	/// </summary>
	private string downErrMsg;
	private string downloadDetailMsg;
	private bool isBegin;

	/// <summary>
	/// Defaults to true; a caller must pass false explicitly to turn automatic download off.
	/// </summary>
	[Parameter]
	public bool IsAutoDownload { get; set; } = true;

	[Inject]
	private ToastService ToastService { get; set; } = null!;

	[Inject]
	private BusinessDataService businessDataService { get; set; } = null!;
}
}
