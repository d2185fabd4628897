using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Data.Common;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages
{
	/// <summary>
	/// 登录界面
	/// </summary>
	[Layout(typeof(NormalLayout))]
	[Route("/login")]
	public partial class Login : BasePage, IDisposable
	{
		/// <summary>
		/// 门店信息
		/// </summary>
		private string storeInfo { get; set; } = "";
		/// <summary>
		/// 租户Id
		/// </summary>
		private string tenantId { get; set; } = "";
		/// <summary>
		/// 加载提示
		/// </summary>
		private string loadMsg { get; set; } = "";
		/// <summary>
		/// 设备号
		/// </summary>
		private string deviceSn { get; set; } = "";
		/// <summary>
		/// 用户名
		/// </summary>
		private string userName { get; set; } = "";
		/// <summary>
		/// 密码
		/// </summary>
		private string userPassword { get; set; } = "";
		/// <summary>
		/// 租户logo
		/// </summary>
		private string tenantLogo { get; set; } = "";
		/// <summary>
		/// 数据是否加载完成
		/// </summary>
		private bool dataLoaded { get; set; } = false;
		/// <summary>
		/// 副屏等待结果
		/// </summary>
		private TaskCompletionSource secondaryResult;

		#region 加载器
		/// <summary>
		/// 业务数据服务类
		/// </summary>
		[Inject]
		private BusinessDataService businessDataService { get; set; } = null!;
		/// <summary>
		/// 导航管理器，处理url之间关系
		/// </summary>
		[Inject]
		private NavigationManager navigationManager { get; set; } = null!;

		/// <summary>
		/// BasePage does all of the initialization. The text fields start empty, dataLoaded starts
		/// false, and secondaryResult stays null until something creates it.
		/// </summary>
		protected override async Task OnInitializedAsync()
		{
			// This page adds no startup steps of its own, so any new setup belongs after this
			// awaited base call.
			await base.OnInitializedAsync();
		}
		#endregion

		public void Dispose()
		{
		}
	}
}
