/*
 * Downloads the package for Version as soon as the dialog first renders, showing progress, and
 * hands the downloaded file to UpgradeService.Install. Any exception is logged and shown through
 * errMsg, and the dialog is re-rendered either way.
 */
using AndroidX.Core.Content;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;


#nullable disable
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Dialogs
{
[Layout(typeof(NormalLayout))]
public partial class Upgrade : BaseDialog<BootstrapBlazor.Components.DialogResult>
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

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		await base.OnAfterRenderAsync(firstRender);
		if (firstRender)
		{
			await Download();
		}
	}

	/// <summary>
	/// 下载新版本（进度最多每200毫秒刷新一次），完成后交给安装程序
	/// </summary>
	private async Task Download()
	{
		isDownloading = true;
		errMsg = null;
		progressPrec = 0;
		StateHasChanged();
		try
		{
			var apk = await UpgradeService.DownloadAsync(Version, (read, total) =>
			{
				// Whole percent of bytes read, e.g. 512 of 2048 gives 25; an unknown total (0 or
				// less) shows 0.
				progressPrec = total > 0 ? (int)(read * 100 / total) : 0;
				// Re-renders at most every 200 ms; the first callback always passes because
				// lastChangeStateTime starts at DateTime's default.
				if ((DateTime.Now - lastChangeStateTime).TotalMilliseconds >= 200)
				{
					lastChangeStateTime = DateTime.Now;
					return InvokeAsync(StateHasChanged);
				}
				return Task.CompletedTask;
			});
			// Forced to 100, because the throttle may have skipped the last progress callbacks.
			progressPrec = 100;
			UpgradeService.Install(apk);
		}
		catch (Exception ex)
		{
			LogUtil.Error(ex, "下载新版本失败");
			errMsg = $"下载失败：{ex.Message}";
		}
		isDownloading = false;
		StateHasChanged();
	}
}
}
