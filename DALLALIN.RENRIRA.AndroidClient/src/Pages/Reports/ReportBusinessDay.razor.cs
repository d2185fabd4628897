using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
	/// <summary>
	/// 营业日报
	/// </summary>
	[Route("/report-businessday")]
	public partial class ReportBusinessDay : BasePage
	{
		/// <summary>
		/// 开始时间
		/// </summary>
		private DateTime beginTime { get; set; } = DateTime.Now;
		/// <summary>
		/// 结束时间
		/// </summary>
		private DateTime endTime { get; set; } = DateTime.Now;
		/// <summary>
		/// 收银员列表集合
		/// </summary>
		private IList<SelectedItem> cashiers { get; set; } = null;
		/// <summary>
		/// 支付方式列表集合
		/// </summary>
		private IList<SelectedItem> postWays { get; set; } = null;
		/// <summary>
		/// 订单来源列表集合
		/// </summary>
		private IList<SelectedItem> orderSources { get; set; } = null;
		/// <summary>
		/// 订单状态列表集合
		/// </summary>
		private IList<SelectedItem> orderStatuses { get; set; } = null;
		/// <summary>
		/// 支付方式选中的值
		/// </summary>
		private string postWay { get; set; } = "0";
		/// <summary>
		/// 订单来源选中的值
		/// </summary>
		private string orderSource { get; set; } = "4";
		/// <summary>
		/// 订单状态 0:正常 1:作废
		/// </summary>
		private string orderStatus { get; set; } = "0";
		/// <summary>
		/// 收银员
		/// </summary>
		private string cashier { get; set; } = "0";
		/// <summary>
		/// 单据编号
		/// </summary>
		private string tradeNo { get; set; } = "";
		#region 列表
		/// <summary>
		/// 类别合计数量
		/// </summary>
		private decimal categoryQuantitySum { get; set; } = 0;
		/// <summary>
		/// 类别合计金额
		/// </summary>
		private decimal categoryAmountSum { get; set; } = 0;
		/// <summary>
		/// 收款合计数量
		/// </summary>
		private decimal payQuantitySum { get; set; } = 0;
		/// <summary>
		/// 收款合计金额
		/// </summary>
		private decimal payAmountSum { get; set; } = 0;
		/// <summary>
		/// 折扣合计数量
		/// </summary>
		private decimal discountQuantitySum { get; set; } = 0;
		/// <summary>
		/// 折扣合计金额
		/// </summary>
		private decimal discountAmountSum { get; set; } = 0;
		/// <summary>
		/// 订单总量
		/// </summary>
		private int totalOrderCount { get; set; } = 0;
		/// <summary>
		/// 订单总金额
		/// </summary>
		private decimal totalOrderAmount { get; set; } = 0;
		/// <summary>
		/// 类别
		/// </summary>
		private List<BusinessDayReportCategoryItem> categoryItems { get; set; } = null;
		/// <summary>
		/// 收款
		/// </summary>
		private List<BusinessDayReportPayItem> payItems { get; set; } = null;
		/// <summary>
		/// 折扣
		/// </summary>
		private List<BusinessDayReportDiscountItem> discountItems { get; set; } = null;
		#endregion
		/// <summary>
		/// 是否正在加载数据
		/// </summary>
		private bool isLoading { get; set; } = false;

		#region
		/// <summary>
		/// 业务数据服务类
		/// </summary>
		[Inject]
		private BusinessDataService BusinessDataService { get; set; }
		/// <summary>
		/// The filters start as postWay "0", orderSource "4", orderStatus "0" and cashier "0", all of
		/// them meaning every order. After the base initialization the selection lists are filled
		/// and today's report loads.
		/// </summary>
		protected override async Task OnInitializedAsync()
		{
			// beginTime and endTime are separate DateTime.Now reads; the query takes whole days.
			await base.OnInitializedAsync();
			cashiers = await BusinessDataService.GetWorkers("全部收银员");
			postWays = BusinessDataService.GetPayModes();
			orderSources = BusinessDataService.GetOrderSources();
			orderStatuses = BusinessDataService.GetOrderStatuses();
			await Search();
		}

		private Task SetDates((DateTime, DateTime) range)
		{
			(beginTime, endTime) = range;
			return Search();
		}

		/// <summary>
		/// 按类别、支付方式与优惠方式统计本机的订单，合计由各行相加
		/// </summary>
		private async Task Search()
		{
			isLoading = true;
			var param = BusinessDataService.OrderParam(beginTime, endTime, cashier, postWay, orderSource, orderStatus);
			param.TradeNo = tradeNo?.Trim();
			var business = SaleReportBusiness.Instance;
			var total = await Invoke(async () =>
			{
				categoryItems = await business.QuerySaleSummary<BusinessDayReportCategoryItem>(param, SaleSummaryType.Category);
				payItems = await business.QueryPaySummary<BusinessDayReportPayItem>(param);
				discountItems = await business.QueryDiscountSummary<BusinessDayReportDiscountItem>(param);
				return await business.QueryOrdersTotal<SaleProductSaleSummaryData>(param);
			}) ?? new SaleProductSaleSummaryData();
			categoryQuantitySum = categoryItems?.Sum(x => x.Quantity) ?? 0;
			categoryAmountSum = categoryItems?.Sum(x => x.ReceivableAmount) ?? 0;
			payQuantitySum = payItems?.Sum(x => x.Quantity) ?? 0;
			payAmountSum = payItems?.Sum(x => x.Amount) ?? 0;
			discountQuantitySum = discountItems?.Sum(x => x.Quantity) ?? 0;
			discountAmountSum = discountItems?.Sum(x => x.Amount) ?? 0;
			totalOrderCount = (int)total.Quantity;
			totalOrderAmount = total.ReceivableAmount;
			isLoading = false;
		}
		#endregion
	}
}
