/*
 * Prepares the cashier login screen and signs a cashier in. Startup reads the device number, loads
 * the local data cache with a progress message per item, then loads the orders kept locally, and
 * only then fills the store caption. A successful login stores the returned worker, shows the data
 * download dialog, opens the shift, starts the background jobs and goes to the cashier page, in
 * that order.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Pages.Dialogs;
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
		/// 加载本地数据缓存（逐项显示加载提示）与断电保护的订单，完成后才能登录
		/// </summary>
		protected override async Task OnInitializedAsync()
		{
			await base.OnInitializedAsync();
			deviceSn = AndroidHelper.GetDeviceSn();
			dataLoaded = await Invoke(async () =>
			{
				// Each progress callback rewrites loadMsg and asks for a re-render through
				// InvokeAsync, which runs it on the component's dispatcher. The render is not
				// awaited, so loading goes on without waiting for it.
				await BusinessDataCache.LoadCache(msg =>
				{
					loadMsg = $"正在加载{msg}...";
					InvokeAsync(StateHasChanged);
				});
				// Runs after the cache load has finished, inside the same lambda, which returns
				// true only after both steps return.
				await OrderBusiness.Instance.LoadLocalOrder();
				return true;
			});
			tenantId = BusinessConsts.TenantId;
			tenantLogo = BusinessConsts.LOGIN_CENTER_LOGO;
			// Example: store name A, number 001 and POS 02 give "A(001) 收银机02".
			storeInfo = $"{BusinessConsts.StoreName}({BusinessConsts.StoreNo}) 收银机{BusinessConsts.PosNo}";
		}
		#endregion

		#region 登录
		/// <summary>
		/// 收银员登录：成功后下载更新的数据，启动后台任务，进入收银；失败时提示服务端的原因
		/// </summary>
		private async Task OnLogin()
		{
			if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(userPassword))
			{
				await AlertDialog.ShowErrorMessage("请输入工号和密码");
				return;
			}
			// Only the worker number is trimmed; the password goes as typed.
			var result = await InvokeInLoading(() => new CommonApi().Login(new { WorkerNo = userName.Trim(), Password = userPassword }), "正在登录...");
			if (result == null)
			{
				return;
			}
			if (result.Item1 != 0)
			{
				await AlertDialog.ShowErrorMessage(result.Item2);
				return;
			}
			// The worker from the server reply is stored before the download, shift and job steps
			// run.
			BusinessConsts.Worker = result.Item3;
			// The header close button is hidden, and the returned DialogResult is not checked, so
			// the flow goes on to the shift step whatever it is.
			await AlertDialog.ShowDialog<DownLoadData, DialogResult>(new DialogCompOption()
			{
				Title = "数据下载",
				ShowHeaderCloseButton = false
			});
			//打开（或沿用）收银员的班次
			await new OverShiftBusiness().BuilderShiftLog();
			// Jobs start only after the shift step has been awaited.
			JobManager.Start();
			navigationManager.NavigateTo("/index");
		}
		#endregion

		public void Dispose()
		{
		}
	}
}
