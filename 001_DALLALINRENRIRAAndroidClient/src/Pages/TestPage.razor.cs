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
	public partial class TestPage : BasePage
	{
		/// <summary>
		/// The injector assigns BarcodeReader before initialization runs. The null! only satisfies
		/// nullable analysis and is never the value in use.
		/// </summary>
		[Inject]
		private BarcodeReader BarcodeReader { get; set; } = null!;
		/// <summary>
		/// This field has no initializer, so it is null rather than empty until something assigns
		/// it.
		/// </summary>
		private string input;

	}
}
