/*
 * Runs a data download through DownloadDataBusiness while showing its progress and detail text,
 * then closes with Yes on success or stays open to show the error. The first render starts it
 * unless IsAutoDownload is false. The business object's callbacks write the fields and then
 * request a re-render through InvokeAsync, so it does not matter which thread raises them.
 */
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
public partial class DownLoadData : BaseDialog<BootstrapBlazor.Components.DialogResult>
{
	private int progressPrec;
	/// <summary>
	/// Nullable analysis is off here, so both messages are null until assigned.
	/// </summary>
	private string downErrMsg;
	private string downloadDetailMsg;
	/// <summary>
	/// True only while StartDownload is being awaited; it is set back to false once the call
	/// returns.
	/// </summary>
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

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		await base.OnAfterRenderAsync(firstRender);
		// Only the first render starts the download, so it runs once per dialog, after the markup
		// exists.
		if (firstRender && IsAutoDownload)
		{
			await Download(false);
		}
	}

	/// <summary>
	/// 下载数据：比对服务端与本地的数据版本，下载缺少或过期的资料（downAll为true时全部重新下载），完成后关闭
	/// </summary>
	private async Task Download(bool downAll)
	{
		// All four display fields are reset first, so a repeated call does not show the last run's
		// progress or error.
		isBegin = true;
		progressPrec = 0;
		downErrMsg = null;
		downloadDetailMsg = null;
		var business = new DownloadDataBusiness(downAll);
		business.DownloadProgressEvent = prec =>
		{
			progressPrec = prec;
			InvokeAsync(StateHasChanged);
		};
		business.DetailDownloadMsg = msg =>
		{
			downloadDetailMsg = msg;
			InvokeAsync(StateHasChanged);
		};
		// Set only by the completion callback; if that callback never fires, success stays false
		// and the dialog takes the failure branch.
		var success = false;
		business.OnDownloadComplateEvent = (result, msg) =>
		{
			success = result;
			downErrMsg = msg;
		};
		await business.StartDownload();
		isBegin = false;
		if (success)
		{
			await ToastService.Success("数据下载", "数据下载完成");
			await Close(BootstrapBlazor.Components.DialogResult.Yes);
		}
		else
		{
			// Re-render by hand because the dialog stays open and must now show downErrMsg and the
			// cleared isBegin.
			StateHasChanged();
		}
	}
}
}
