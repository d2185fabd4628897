/*
 * Lists orders one page at a time, with totals over every matching order, and lets the user open
 * or reprint a picked one. GoPage builds the query from BusinessDataService.OrderParam plus the
 * keyword, loads the page into orders and returns the totals. Select reloads the full order
 * through OrderBusiness for the detail dialog and the reprint. Once the shortcut keys are
 * registered, F1 reprints and Escape returns to /index.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    [Route("/report-salelist")]
    public partial class ReportSaleList : BasePage
    {
        /// <summary>
        /// Turned on for this page.
        /// </summary>
        protected override bool EnabledShortcutKey { get { return true; } }
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;
        /// <summary>
        /// Key names set in RegisterShortcutKey.
        /// </summary>
        private string printKey;
        private string returnKey;
        /// <summary>
        /// Null until assigned. The other report pages instead start their row lists empty.
        /// </summary>
        private List<OrderObject> orders;
        /// <summary>
        /// Both default to midnight of the day the page is created and are not refreshed
        /// afterwards.
        /// </summary>
        private DateTime beginTime = DateTime.Now.Date;
        private DateTime endTime = DateTime.Now.Date;
        /// <summary>
        /// Filled from GetPayModes, so it holds a pay-mode value.
        /// </summary>
        private string postWay;
        private string orderSource;
        private string orderStatus;
        private string cashier;
        private IList<SelectedItem> cashiers;
        private List<SelectedItem> postWays;
        private List<SelectedItem> orderSources;
        private List<SelectedItem> orderStatuses;
        private string keyword;
        /// <summary>
        /// The totals are decimal so currency sums add without binary rounding. All three start at
        /// zero.
        /// </summary>
        private decimal sumAmount;
        private decimal sumDiscountAmount;
        private decimal sumReceivableAmount;
        /// <summary>
        /// Cleared on every page load, so an order picked before the load is not carried over to
        /// ShowDetail or RePrint.
        /// </summary>
        private OrderObject currentSelected;
        private bool ticketsNumberEnable;
        private string cardNo;
        /// <summary>
        /// Set in Select from the order's payments.
        /// </summary>
        private decimal memberTotalAmount;
        private bool showBarCode;
        private PayMode moling;

        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// 选择项与开关（号牌、条码、抹零支付方式）读好后查今天的订单
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Set before Search, since GoPage divides by it.
            pageSize = Consts.DEFAULT_PAGESIZE;
            cashiers = await BusinessDataService.GetWorkers("全部收银员");
            postWays = BusinessDataService.GetPayModes();
            orderSources = BusinessDataService.GetOrderSources();
            orderStatuses = BusinessDataService.GetOrderStatuses();
            // Starting filter values for the first Search.
            orderSource = "4";
            orderStatus = "0";
            // Both switches are read with false as the fallback value.
            ticketsNumberEnable = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.TICKETS_NUMBER_ENABLE, false);
            showBarCode = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.SHOW_BARCODE_ENABLE, false);
            moling = OrderBusiness.GetMalingPayMode();
            await Search();
        }

        /// <summary>
        /// 快捷键：补打选中的订单，返回收银
        /// </summary>
        protected override void RegisterShortcutKey()
        {
            // Keycode.ToString gives the enum member names, "F1" and "Escape".
            printKey = Android.Views.Keycode.F1.ToString();
            returnKey = Android.Views.Keycode.Escape.ToString();
            // The handlers go through InvokeOnRenderer rather than being called directly from the
            // key service.
            KeyService.RegisterShortcutKey(Android.Views.Keycode.F1, () => InvokeOnRenderer(RePrint));
            KeyService.RegisterShortcutKey(Android.Views.Keycode.Escape, () => InvokeOnRenderer(GoBack));
        }

        private Task SetDates((DateTime, DateTime) range)
        {
            (beginTime, endTime) = range;
            return Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 查一页订单，合计按全部符合条件的订单
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            var param = BusinessDataService.OrderParam(beginTime, endTime, cashier, postWay, orderSource, orderStatus);
            // Set after OrderParam; trimmed, and null when no keyword was typed.
            param.Keyword = keyword?.Trim();
            var business = SaleReportBusiness.Instance;
            // The orders are assigned inside the lambda before the totals are fetched; a null
            // totals result becomes a blank one.
            var total = await Invoke(async () =>
            {
                orders = await business.QueryOrders(param, pageIndex, pageSize);
                return await business.QueryOrdersTotal<SaleProductSaleSummaryData>(param);
            }) ?? new SaleProductSaleSummaryData();
            // A null order list becomes empty so the table has rows to bind.
            orders ??= new List<OrderObject>();
            sumAmount = total.Amount;
            sumDiscountAmount = total.DiscountAmount;
            sumReceivableAmount = total.ReceivableAmount;
            // Quantity is cast to int before rounding up: 41 orders with pageSize 20 give (41 +
            // 19) / 20 = 3 pages.
            pageCount = ((int)total.Quantity + pageSize - 1) / pageSize;
            currentSelected = null;
            isLoading = false;
            // 页码由分页组件点出时，本页不会自行重绘
            StateHasChanged();
        }

        /// <summary>
        /// 选中一张订单：读出明细与支付，会员卡与储值卡支付
        /// </summary>
        private async Task Select(OrderObject order)
        {
            // The full order is rebuilt by Id; when that yields null, the list row itself is used.
            currentSelected = await Invoke(() => OrderBusiness.Instance.BuilderOrderObject(order.Id)) ?? order;
            cardNo = currentSelected.CardFaceNo;
            // Sums PaidAmount over payments whose No is "02"; a null payment list gives 0.
            memberTotalAmount = currentSelected.Pays?.FindAll(x => x.No == "02").Sum(x => x.PaidAmount) ?? 0;
        }

        /// <summary>
        /// Any status other than the three named ones shows as "销售".
        /// </summary>
        private static string StatusText(OrderObject order) => order.OrderStatus switch
        {
            OrderStatus.Return => "退货",
            OrderStatus.PartRefund => "部分退货",
            OrderStatus.Cancel => "作废",
            _ => "销售",
        };

        /// <summary>
        /// 订单详情（可补打）
        /// </summary>
        private Task ShowDetail()
        {
            // With no order picked, nothing opens.
            if (currentSelected == null)
            {
                return Task.CompletedTask;
            }
            // The picked order is passed as the dialog's Order parameter; the dialog result is not
            // read here.
            return AlertDialog.ShowDialog<RefundOrderDialog, DialogResult>(new DialogCompOption()
            {
                Title = "订单详情",
                ComponentParamters = new Dictionary<string, object>() { { nameof(RefundOrderDialog.Order), currentSelected } }
            });
        }

        /// <summary>
        /// 补打选中的订单
        /// </summary>
        private Task RePrint() => RefundOrderDialog.PrintOrder(AlertDialog, currentSelected);

        private Task GoBack()
        {
            // Escape leaves the page for /index.
            NavigationManager.NavigateTo("/index");
            return Task.CompletedTask;
        }
    }
}
