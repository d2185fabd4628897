/*
 * Dialog that shows one order for refund handling and can reprint its checkout ticket. When the
 * order passed in has only its header, startup fills in the rest from local storage. The reprint
 * logic sits in a static internal method that takes the alert dialog as an argument, so it needs
 * no dialog instance.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public partial class RefundOrderDialog : BaseDialog<DialogResult>
    {
        #region 业务属性
        /// <summary>
        /// 订单信息
        /// </summary>
        [Parameter]
        public OrderObject Order { get; set; } = null;


        /// <summary>
        /// 标志处理状态
        /// </summary>
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }


        /// <summary>
        /// 1收银机 2进销存 3Etl转换
        /// </summary>
        [Parameter]
        public int FromPage { get; set; } = 1;

        /// <summary>
        /// 是否允许使用快捷键
        /// </summary>
        protected override bool EnabledShortcutKey => true;
        #endregion

        #region 退货数据
        /// <summary>
        /// 退货数量
        /// </summary>
        private Dictionary<string, decimal> refundQuantityMapping;
        /// <summary>
        /// 退货金额
        /// </summary>
        private Dictionary<string, decimal> refundAmountMapping;
        /// <summary>
        /// 选中的商品
        /// </summary>
        private HashSet<string> checkedMapping;
        /// <summary>
        /// 原因选择控件
        /// </summary>
        private ReasonSelectComp reasonControl;
        /// <summary>
        /// 是否允许无单退货
        /// </summary>
        private bool allowNoOrderRefund;
        /// <summary>
        /// 全选快捷键
        /// </summary>
        private string checkAll_Key;
        /// <summary>
        /// 反选快捷键
        /// </summary>
        private string checkReves_Key;
        /// <summary>
        /// 无单退货快捷键
        /// </summary>
        private string noOrderRefund_Key;
        /// <summary>
        /// 确认快捷键
        /// </summary>
        private string enter_Key;
        /// <summary>
        /// 退货状态
        /// </summary>
        private bool returnStatus;
        /// <summary>
        /// 输入值
        /// </summary>
        private string opValue;
        #endregion

        #region 加载器
        /// <summary>
        /// 导航管理器，处理url之间关系
        /// </summary>
        [Inject]
        private NavigationManager navigationManager { get; set; } = null!;

        /// <summary>
        /// Shows the success toast after a reprint is sent.
        /// </summary>
        [Inject]
        private ToastService ToastService { get; set; } = null!;

        /// <summary>
        /// 订单只有单头时，从本机读出明细、支付与促销
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Items being null marks a header-only order; an order that already has items is left
            // as passed.
            if (Order != null && Order.Items == null)
            {
                // If the lookup yields null, ?? keeps the header-only order. Order therefore never
                // becomes null here, but its Items can stay null, and PrintOrder then refuses the
                // reprint.
                Order = await Invoke(() => OrderBusiness.Instance.BuilderOrderObject(Order.Id)) ?? Order;
            }
        }
        #endregion

        #region 补打
        /// <summary>
        /// 补打结账单（补打不开钱箱）
        /// </summary>
        private async Task RePrint()
        {
            // This dialog's own AlertDialog is passed in, so the missing-printer message appears
            // over this dialog; the toast shows only when PrintOrder returns true.
            if (await PrintOrder(AlertDialog, Order))
            {
                await ToastService.Success("补打", $"小票{Order.TradeNo}已发送到打印机");
            }
        }

        /// <summary>
        /// 补打一张读出明细的订单；没有结账单打印机时提示
        /// </summary>
        internal static async Task<bool> PrintOrder(Common.AlertDialog alertDialog, OrderObject order)
        {
            // A null order, or one without items, returns false with no message, so the caller
            // shows nothing.
            if (order?.Items == null)
            {
                return false;
            }
            // A null printer list is treated like an empty one; either way, no Sell ticket printer
            // is set.
            if ((PrintHelper.GetPrinterTicket(PrintTicketEnum.Sell)?.Count ?? 0) == 0)
            {
                await alertDialog.ShowErrorMessage("没有设置结账单打印机");
                return false;
            }
            // The flag is set on the caller's order object and stays set after printing.
            order.RePrint = true;
            await PrintHelper.PrintCheckoutTicket(PrintTicketEnum.Sell, order);
            // True is returned only after the print call has returned.
            return true;
        }
        #endregion
    }
}
