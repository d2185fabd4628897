/*
 * Test page at /test that shows the last scanned value. The value can come from the injected
 * BarcodeReader or from key input such as a scanner gun. Both sources are hooked on initialization
 * and unhooked in Dispose.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Net.Http.Json;

namespace DALLALIN.RENRIRA.AndroidClient.Pages
{
	[Layout(typeof(NormalLayout))]
	[Route("/test")]
	public partial class TestPage : BasePage, IDisposable
	{
		[Inject]
		private BarcodeReader BarcodeReader { get; set; } = null!;
		private string input;

		[Inject]
		private NavigationManager navigationManager { get; set; } = null!;

		/// <summary>
		/// 接收扫码：扫码器的扫码结果，与扫码枪（按键输入）扫到的内容
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();
			BarcodeReader.OnScanCompleted += OnScanCompleted;
			// The callback is registered with this page as the owner, and Dispose removes it by
			// that same owner.
			KeyService.RegisterKeyInputCallback(this, keys =>
			{
				// Function keys are dropped and the remaining key values are joined; for example,
				// keys 6 and 9 plus a function key give "69".
				OnScanCompleted(string.Concat(keys.Where(x => !x.IsFunctionKey).Select(x => x.Value)));
				return Task.CompletedTask;
			});
		}

		private void OnScanCompleted(string value)
		{
			input = value;
			// Scan events may arrive off the render thread, so the re-render goes through
			// InvokeAsync.
			InvokeAsync(StateHasChanged);
		}

		public void Dispose()
		{
			// Without this, the injected reader would keep a handler that updates this page after
			// it is gone.
			BarcodeReader.OnScanCompleted -= OnScanCompleted;
			KeyService.UnRegisterKeyInputCallback(this);
		}
	}
}
