using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Takeout
{
	/// <summary>
	/// 订单派送窗口
	/// </summary>
	public partial class TakeoutDispatchDialog : BaseDialog<DialogResult>
	{
		/// <summary>
		/// Order is typed as BaseEntity and has no default, so it is null unless the parent sets
		/// it. expressType starts at 0, and the other fields start null.
		/// </summary>
		[Parameter]
		public BaseEntity Order { get; set; }
		/// <summary>
		/// 配送员列表
		/// </summary>
		private IEnumerable<SelectedItem> workerItems;
		/// <summary>
		/// 配送方式
		/// </summary>
		private int expressType;
		/// <summary>
		/// 配送员
		/// </summary>
		private string workerId;
		/// <summary>
		/// 快递单号
		/// </summary>
		private string expressNo;
		/// <summary>
		/// 配送地址
		/// </summary>
		private string address;
	}
}
