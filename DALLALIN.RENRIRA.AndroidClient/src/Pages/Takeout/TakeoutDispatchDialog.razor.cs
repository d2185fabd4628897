/*
 * Dialog that dispatches a takeout or group-buy order, either by store delivery with a chosen
 * staff member or by courier with a tracking number. The caller passes Order. Submit checks the
 * input for the chosen mode, calls the dispatch API that matches the order's runtime type, and
 * closes with Yes only when that call returns a result.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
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
		/// Expected to be a GroupbyOrder or a TakeoutOrder; both the address and the API used
		/// depend on which one it is.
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

		/// <summary>
		/// 配送员取门店的员工，配送地址取订单的收货地址
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();
			// Options carry the worker Id as the value and "No Name" as the text; with no cached
			// workers the list is empty.
			workerItems = (BusinessDataCache.Cache.Workers ?? new List<Worker>()).Select(x => new SelectedItem(x.Id, $"{x.No} {x.Name}")).ToList();
			// Any order that is neither type leaves the address null.
			address = Order is GroupbyOrder groupby ? groupby.ReceiptAddress : (Order as TakeoutOrder)?.ReceiptAddress;
		}

		/// <summary>
		/// 派送：门店配送须选配送员，快递配送须填快递单号
		/// </summary>
		public override async Task Submit()
		{
			// expressType 0 is store delivery and 1 is courier. The worker is looked up again by
			// Id in the cache, so a workerId not found there gives null and is rejected below.
			var worker = expressType == 0 ? BusinessDataCache.Cache.Workers?.FirstOrDefault(x => x.Id == workerId) : null;
			if (expressType == 0 && worker == null)
			{
				await AlertDialog.ShowErrorMessage("请选择配送员");
				return;
			}
			if (expressType == 1 && string.IsNullOrWhiteSpace(expressNo))
			{
				await AlertDialog.ShowErrorMessage("请填写快递单号");
				return;
			}
			var expressName = expressType == 0 ? "门店配送" : "快递配送";
			var api = new TakeoutApi();
			// A group-buy order goes to GroupbyOrderDispatch and anything else to
			// TakeoutOrderDispatch. For courier dispatch the worker arguments are null; for store
			// delivery expressNo may be null.
			var result = await Invoke(() => Order is GroupbyOrder
				? api.GroupbyOrderDispatch(Order.Id, expressName, expressNo?.Trim(), worker?.Id, worker?.No)
				: api.TakeoutOrderDispatch(Order.Id, expressName, expressNo?.Trim(), worker?.Id, worker?.No));
			// A null result leaves the dialog open so the user can try again.
			if (result != null)
			{
				await Close(DialogResult.Yes);
			}
		}
	}
}
