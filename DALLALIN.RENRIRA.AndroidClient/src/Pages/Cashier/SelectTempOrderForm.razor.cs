/*
 * Dialog listing held orders. Search queries them by keyword, sets a footer with their count and
 * total, and selects the first. Select loads the full order for the chosen one, and Submit takes
 * the held order back and hands it to the caller. Delete removes it after confirmation and
 * searches again, and Print reprints the held order's ticket.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Plugin.Maui.Audio;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class SelectTempOrderForm : BaseDialog<DialogResult>
    {
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }
        private string keyWord;

        protected override bool EnabledShortcutKey => true;
        private string footerText;
        /// <summary>
        /// orderTemp, orderTempList and order all start null.
        /// </summary>
        private OrderTemp orderTemp;
        private List<OrderTemp> orderTempList;
        private OrderObject order;     
        /// <summary>
        /// Private object, so no code outside this form can lock on the same object.
        /// </summary>
        private object syncLock = new object();
        private string delKey;
        private string printKey;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The list is loaded during init, with keyWord still null.
            await Search();
        }

        /// <summary>
        /// 挂单列表（关键字：商品、会员、金额）
        /// </summary>
        private async Task Search()
        {
            orderTempList = await OrderBusiness.Instance.QueryHangOrders(keyWord);
            // Example: held orders of 12.00 and 8.50 give a footer of 2 orders totalling 20.50.
            footerText = $"共{orderTempList.Count}单，合计{orderTempList.Sum(x => x.ReceivableAmount):0.00}";
            // An empty list passes null, which clears both the selection and the loaded order.
            Select(orderTempList.FirstOrDefault());
        }

        /// <summary>
        /// 选中一张挂单，显示它的商品
        /// </summary>
        private void Select(OrderTemp temp)
        {
            lock (syncLock)
            {
                orderTemp = temp;
                // orderTemp and order are set together under the lock so the summary and its
                // loaded order match.
                order = temp == null ? null : OrderBusiness.Instance.GetHangOrder(temp);
            }
        }

        /// <summary>
        /// 取单（回车）
        /// </summary>
        public override async Task Submit()
        {
            if (orderTemp == null)
            {
                await AlertDialog.ShowErrorMessage("请选择挂单");
                return;
            }
            // The order returned by TakeHangOrder, not orderTemp, goes to the caller.
            var takeOrder = await OrderBusiness.Instance.TakeHangOrder(orderTemp);
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, takeOrder));
            await Close(DialogResult.Yes);
        }

        /// <summary>
        /// 删除挂单
        /// </summary>
        private async Task Delete()
        {
            if (orderTemp == null) return;
            if (await AlertDialog.ShowConfirm($"删除挂单（{orderTemp.ProductNames}，{orderTemp.ReceivableAmount:0.00}）？") != DialogResult.Yes) return;
            await OrderBusiness.Instance.DeleteHangOrder(orderTemp);
            // Searching again refreshes the footer and moves the selection to the first remaining
            // order.
            await Search();
        }

        /// <summary>
        /// 补打挂单凭证
        /// </summary>
        private async Task Print()
        {
            // Printing needs the order loaded by Select.
            if (order == null) return;
            await PrintHelper.PrintHangCheckoutTicket(PrintTicketEnum.SalesOrder, order, true);
        }
    }
}
