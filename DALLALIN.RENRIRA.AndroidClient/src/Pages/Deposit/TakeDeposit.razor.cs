/*
 * Runs the pick-up dialog for deposited goods. LoadOrders pages deposit orders from
 * DepositOrderApi by mobile or order number, SelectOrder loads one order's items, and Toggle
 * builds selectedDepositItems from those rows. Submit checks each picked quantity against what
 * remains and sends a copy of the order, with every item, to DepositOrderReceive. It then prints
 * without waiting and reloads the same order, so the remaining amounts refresh while the dialog
 * stays open.
 */
using BootstrapBlazor.Components;
using Size = BootstrapBlazor.Components.Size;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidCommon;


namespace DALLALIN.RENRIRA.AndroidClient.Pages.Deposit
{
    public partial class TakeDeposit : BaseDialog<DialogResult>
    {
        /// <summary>
        /// Page numbers count from 1; Search resets to 1 and GoPage never goes below it.
        /// </summary>
        int pageNum = 1;
        /// <summary>
        /// Pages are counted from 1 with 15 rows each, so page 3 covers rows 31 to 45.
        /// </summary>
        int pageSize = 15;
        string keyword = "";


        List<DepositOrderItem> depositItems = new List<DepositOrderItem>();

        List<DepositOrderItem> selectedDepositItems = new List<DepositOrderItem>();

        List<DepositOrder> depositOrders = new List<DepositOrder>();
        /// <summary>
        /// This has no initializer, so it is null until an order is chosen.
        /// </summary>
        DepositOrder selectedOrder;

        bool shouldRender = false;

        private readonly DepositOrderApi depositOrderApi = new DepositOrderApi();

        /// <summary>
        /// 打开取寄存窗口（主菜单的预定/寄存入口与收银页的更多菜单调用）
        /// </summary>
        public static Task<DialogResult> Show(AlertDialog alertDialog)
        {
            return alertDialog.ShowDialog<TakeDeposit, DialogResult>(new DialogCompOption { Title = "取寄存", Size = Size.ExtraLarge });
        }

        private Task Search()
        {
            pageNum = 1;
            return LoadOrders();
        }

        private Task GoPage(int page)
        {
            // Only the lower bound is enforced here.
            pageNum = Math.Max(page, 1);
            return LoadOrders();
        }

        /// <summary>
        /// 查寄存单：手机号按手机号查，其他按寄存单号查
        /// </summary>
        private async Task LoadOrders()
        {
            var text = keyword?.Trim();
            // An 11-digit string that starts with 1 is treated as a mobile number; anything else,
            // including empty text, is sent as an order number.
            var isMobile = Regex.IsMatch(text ?? "", @"^1\d{10}$");
            // Exactly one of the order-number and mobile arguments carries the text, chosen by
            // isMobile.
            var result = await Invoke(() => depositOrderApi.DepositOrderList(isMobile ? null : text, null, isMobile ? text : null, null, null, pageNum, pageSize));
            // A null result yields an empty list.
            depositOrders = result?.ListData ?? new List<DepositOrder>();
            // The previous order may not be on the new page, so the chosen order and its rows are
            // reset.
            selectedOrder = null;
            depositItems.Clear();
            selectedDepositItems.Clear();
        }

        /// <summary>
        /// 选择寄存单，列出其商品的寄存、已取与剩余（本次取货默认取剩余）
        /// </summary>
        private async Task SelectOrder(DepositOrder order)
        {
            selectedOrder = order;
            // Requests the first 100 items of the order; a null reply gives an empty list.
            depositItems = await Invoke(() => depositOrderApi.DepositOrderInfo(order.OrderNo, null, null, null, null, 1, 100)) ?? new List<DepositOrderItem>();
            selectedDepositItems.Clear();
        }

        private void Toggle(DepositOrderItem item)
        {
            if (!selectedDepositItems.Remove(item))
            {
                selectedDepositItems.Add(item);
            }
        }

        /// <summary>
        /// 确认取货：选中的商品按本次取货数量领取，未选中的只计入剩余；领取后打印取货单
        /// </summary>
        public override async Task Submit()
        {
            if (selectedOrder == null || selectedDepositItems.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择取货商品");
                return;
            }
            // Remaining is DepositQuantity minus ReceiveQuantity; with 5 deposited and 2 received,
            // a picked quantity of 4 is rejected and 3 passes.
            var over = selectedDepositItems.FirstOrDefault(x => x.Quantity <= 0 || x.Quantity > x.DepositQuantity - x.ReceiveQuantity);
            if (over != null)
            {
                await AlertDialog.ShowErrorMessage($"商品[{over.ProductName}]取货数量应大于0且不超过剩余数量{over.DepositQuantity - over.ReceiveQuantity:0.##}");
                return;
            }
            var worker = BusinessConsts.Worker;
            // pick starts from selectedOrder's values; the pick number, time and worker are then
            // set on it.
            var pick = ObjectCopyUtil.CopyFrom(selectedOrder, new DepositOrder());
            // "QH" plus the local time to the second plus the POS number.
            pick.PickNo = $"QH{DateTime.Now:yyyyMMddHHmmss}{BusinessConsts.PosNo}";
            pick.SetDate = DateTimeUtil.GetNowFormat();
            pick.WorkerId = worker.Id;
            pick.WorkerNo = worker.No;
            pick.WorkerName = worker.Name;
            // Every item of the order is sent. Unselected ones carry SpecId null and Quantity 0,
            // so only picked rows carry a pick quantity, while all rows still report their
            // deposited and received amounts.
            pick.Items = depositItems.Select(x => new DepositOrderItem
            {
                ProductName = x.ProductName,
                SpecName = x.SpecName,
                SpecId = selectedDepositItems.Contains(x) ? x.SpecId : null,
                Quantity = selectedDepositItems.Contains(x) ? x.Quantity : 0,
                DepositQuantity = x.DepositQuantity,
                ReceiveQuantity = x.ReceiveQuantity,
            }).ToList();
            // A null reply stops before printing and leaves the selection as it was.
            var result = await Invoke(() => depositOrderApi.DepositOrderReceive(pick));
            if (result == null)
            {
                return;
            }
            // Prints under the 寄存单 ticket type with the pick-up title; the print is not awaited.
            _ = PrintHelper.PrintDepositTicket(PrintTicketEnum.寄存单, "取货单", pick);
            // Reloads the same order's items so the received amounts reflect this pick; this also
            // clears the selection.
            await SelectOrder(selectedOrder);
        }
    }
}
