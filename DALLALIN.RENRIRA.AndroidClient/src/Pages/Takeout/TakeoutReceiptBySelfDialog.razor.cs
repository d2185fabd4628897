/*
 * Dialog that confirms a customer pickup by pickup code. A GroupbyOrder is confirmed on the
 * server, turned into a local order, finished, and its ticket printed; any other order is only
 * confirmed on the server. The dialog closes with Yes only when these steps report success.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Takeout
{
    /// <summary>
    /// 订单取款
    /// </summary>
    public partial class TakeoutReceiptBySelfDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// 订单信息
        /// </summary>
        [Parameter]
        public BaseEntity Order { get; set; }
        /// <summary>
        /// 自提码
        /// </summary>
        private string receiptCode;

        /// <summary>
        /// 按提货码确认提货；拼团订单提货后转为本地订单保存并打印拼团小票（微店订单已在接单时转为本地订单）
        /// </summary>
        public override async Task Submit()
        {
            if (string.IsNullOrWhiteSpace(receiptCode))
            {
                await AlertDialog.ShowErrorMessage("请输入提货码");
                return;
            }
            var api = new TakeoutApi();
            var done = await Invoke(async () =>
            {
                // Each step must succeed before the next. A failed conversion or finish throws
                // MessageException with the returned Item2, so no later step runs.
                if (Order is GroupbyOrder groupby)
                {
                    await api.GroupbyOrderReceiptBySelf(groupby.Id, null, receiptCode.Trim());
                    var converted = await TakeoutOrderBusiness.ConvertToOrder(groupby);
                    if (!converted.Item1)
                    {
                        throw new MessageException(converted.Item2);
                    }
                    var finished = await new TakeoutOrderBusiness().GroupbyOrderFinished(converted.Item3, groupby);
                    if (!finished.Item1)
                    {
                        throw new MessageException(finished.Item2);
                    }
                    // The print task is discarded and not awaited, so closing does not wait for
                    // printing.
                    _ = PrintHelper.PrintGroupbyOrderTicket(PrintTicketEnum.TakeoutOrder, converted.Item3, groupby);
                }
                else
                {
                    // Any Order that is not a GroupbyOrder must be a TakeoutOrder; anything else
                    // makes this cast throw InvalidCastException.
                    var takeout = (TakeoutOrder)Order;
                    // Unlike the group-buy call, this one passes the member id.
                    await api.TakeoutOrderReceiptBySelf(takeout.Id, takeout.MemberId, receiptCode.Trim());
                }
                return true;
            });
            if (done)
            {
                await Close(DialogResult.Yes);
            }
        }
    }
}
