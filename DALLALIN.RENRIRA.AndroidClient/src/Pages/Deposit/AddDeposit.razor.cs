/*
 * Runs the deposit dialog that turns an existing local sale order into a deposit record. Search
 * finds the order by trade number, rebuilds its OrderObject and derives two lists, goods and
 * depositItems, whose entries match index for index. Toggle and EditQuantity fill
 * selectedDepositItems with references into depositItems; EditQuantity opens DepositForm on the
 * goods line at the same index. Submit checks that an order is loaded, rows are picked and a
 * mobile or member exists. It then saves a new DepositOrder through DepositOrderUpload, starts
 * printing without waiting, closes and shows the new number.
 */
using BootstrapBlazor.Components;
using Size = BootstrapBlazor.Components.Size;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Tasks;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Deposit
{
    public partial class AddDeposit : BaseDialog<DialogResult>
    {

        /// <summary>
        /// Text typed for the lookup; Search trims it before querying, but the not-found message
        /// shows it as typed.
        /// </summary>
        string keyword = "";

        /// <summary>
        /// Each dialog instance gets its own OrderObject, so this is never null at the start.
        /// </summary>
        OrderObject order = new OrderObject();

        /// <summary>
        /// Search builds this from goods in the same order, so a row's index here is the index of
        /// its source line in goods; EditQuantity depends on that alignment.
        /// </summary>
        List<DepositOrderItem> depositItems = new List<DepositOrderItem>();

        /// <summary>
        /// Holds references to rows of depositItems, so Search clears it every time it rebuilds
        /// that list.
        /// </summary>
        List<DepositOrderItem> selectedDepositItems = new List<DepositOrderItem>();

        /// <summary>
        /// This starts false, so the dialog does not begin with the flag set.
        /// </summary>
        bool shouldRender = false;

        /// <summary>
        /// 消费单的商品明细（与 depositItems 一一对应）
        /// </summary>
        List<OrderItem> goods = new List<OrderItem>();

        /// <summary>
        /// 寄存人的手机号（默认取消费单的会员手机号）
        /// </summary>
        string mobile;

        /// <summary>
        /// 打开寄存窗口（主菜单的预定/寄存入口与收银页的更多菜单调用）
        /// </summary>
        public static Task<DialogResult> Show(AlertDialog alertDialog)
        {
            // Opens the dialog extra large; the task ends with the result Submit passes to Close,
            // which is DialogResult.Yes after a successful save.
            return alertDialog.ShowDialog<AddDeposit, DialogResult>(new DialogCompOption { Title = "商品寄存", Size = Size.ExtraLarge });
        }

        /// <summary>
        /// 按交易号查本地的消费单，列出其商品供寄存
        /// </summary>
        private async Task Search()
        {
            // Blank or whitespace-only input is rejected before any lookup.
            if (string.IsNullOrWhiteSpace(keyword))
            {
                await AlertDialog.ShowErrorMessage("请输入消费单号");
                return;
            }
            // The lookup can return several orders for one trade number; only the first is used.
            var found = await Invoke(async () => (await OrderBusiness.Instance.GetOrderByTradeNo(keyword.Trim())).FirstOrDefault());
            if (found == null)
            {
                await AlertDialog.ShowErrorMessage($"没有找到消费单[{keyword}]");
                return;
            }
            // Rebuilds the full order from the found id, which supplies the line items and the
            // member fields that Submit copies.
            order = await OrderBusiness.Instance.BuilderOrderObject(found.Id);
            // Drops binding rows and lines with zero or negative quantity and keeps the order; for
            // lines A (quantity 2), a binding row and C (quantity 0), goods holds only A.
            goods = order.Items.FindAll(x => x.RowType != OrderRowType.Binding && x.Quantity > 0);
            // Each row starts with Quantity and DepositQuantity equal to the purchased amount;
            // EditQuantity later changes only Quantity.
            depositItems = goods.Select(x => new DepositOrderItem
            {
                ProductName = x.ProductName,
                SpecId = x.SpecId,
                SpecName = x.SpecName,
                Quantity = x.Quantity,
                DepositQuantity = x.Quantity,
            }).ToList();
            // Old selections point at rows of the previous list, so they are dropped here.
            selectedDepositItems.Clear();
            // Defaults the depositor's phone to the member mobile; when that is empty, Submit
            // needs a MemberId instead.
            mobile = order.MemberMobileNo;
        }

        /// <summary>
        /// List.Remove returns false when the item is absent, so one call either unselects a picked
        /// row or adds an unpicked one.
        /// </summary>
        private void Toggle(DepositOrderItem item)
        {
            if (!selectedDepositItems.Remove(item))
            {
                selectedDepositItems.Add(item);
            }
        }

        /// <summary>
        /// 修改寄存数量（DepositForm），改过的商品即选中
        /// </summary>
        private async Task EditQuantity(DepositOrderItem item)
        {
            // Passes the goods line at the same index as the row, so the form validates against
            // the purchased quantity of that line.
            await AlertDialog.ShowDialog<DepositForm, DialogResult>(new DialogCompOption
            {
                Title = "寄存数量",
                Size = Size.Small,
                ComponentParamters = new Dictionary<string, object>
                {
                    { nameof(DepositForm.orderItem), goods[depositItems.IndexOf(item)] },
                    { nameof(DepositForm.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, args =>
                        {
                            // DepositForm hands back its decimal value boxed in Data, so the
                            // unboxing cast matches; DepositQuantity keeps the purchased amount.
                            item.Quantity = (decimal)args.Data;
                            // Stops a row from being added twice when it was already ticked before
                            // editing.
                            if (!selectedDepositItems.Contains(item))
                            {
                                selectedDepositItems.Add(item);
                            }
                        }) },
                }
            });
        }

        /// <summary>
        /// 确认寄存：保存寄存单待上传，打印寄存单
        /// </summary>
        public override async Task Submit()
        {
            // Fails both when no order has been loaded and when nothing is ticked.
            if (string.IsNullOrEmpty(order.Id) || selectedDepositItems.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择寄存商品");
                return;
            }
            // Passes if there is either a non-blank mobile or a MemberId; only an order with
            // neither stops here.
            if (string.IsNullOrWhiteSpace(mobile) && string.IsNullOrEmpty(order.MemberId))
            {
                await AlertDialog.ShowErrorMessage("请输入寄存人的手机号");
                return;
            }
            // One timestamp feeds both SetDate and ModifyDate, so the two match.
            var now = DateTimeUtil.GetNowFormat();
            var worker = BusinessConsts.Worker;
            // OrderNo is "JC" plus the local time to the second plus the POS number, so two
            // deposits saved in the same second on one POS get the same number; each item's
            // DepositQuantity is set to its edited Quantity.
            var deposit = new DepositOrder
            {
                Id = SnowFlakeUtil.GetIdStr(),
                OrderId = order.Id,
                TradeNo = order.TradeNo,
                OrderNo = $"JC{DateTime.Now:yyyyMMddHHmmss}{BusinessConsts.PosNo}",
                SetDate = now,
                StoreId = BusinessConsts.StoreId,
                StoreNo = BusinessConsts.StoreNo,
                StoreName = BusinessConsts.StoreName,
                WorkerId = worker.Id,
                WorkerNo = worker.No,
                WorkerName = worker.Name,
                MemberId = order.MemberId,
                MemberName = order.MemberName,
                Mobile = mobile?.Trim(),
                CardNo = order.MemberNo,
                CardfaceNo = order.CardFaceNo,
                ModifyDate = now,
                ModifyUser = worker.Name,
                Items = selectedDepositItems.Select(x => new DepositOrderItem
                {
                    ProductName = x.ProductName,
                    SpecId = x.SpecId,
                    SpecName = x.SpecName,
                    Quantity = x.Quantity,
                    DepositQuantity = x.Quantity,
                }).ToList(),
            };
            // The lambda yields true only after Save completes, so saved is true only when the
            // save ran through.
            var saved = await Invoke(async () =>
            {
                await new DepositOrderUpload().Save(deposit);
                return true;
            });
            // When the save fails, the dialog stays open with its selection intact.
            if (!saved)
            {
                return;
            }
            // The print task is discarded, so the dialog closes without waiting for the printer,
            // and a print failure does not undo the save.
            _ = PrintHelper.PrintDepositTicket(PrintTicketEnum.寄存单, "寄存单", deposit);
            // Closes first, so the confirmation with the deposit number appears after the dialog
            // is gone.
            await Close(DialogResult.Yes);
            await AlertDialog.ShowConfirm($"寄存成功，寄存单号：{deposit.OrderNo}", "提示", false);
        }
    }
}
