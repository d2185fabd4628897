/*
 * Refunds unused visit counts on a member's projects. OnInitializedAsync loads the member's
 * project counts and the refund pay types. ChangeQuantity keeps each project's refund count within
 * its remaining count and recomputes the total from unit prices. Submit sends the projects with a
 * refund count above zero, then prints a refund ticket from the same items and closes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    public partial class MemberRefundTimesDialog : DALLALIN.RENRIRA.AndroidClient.Shared.BaseDialog<DialogResult>
    {
        /// <summary>
        /// A plain field, not recomputed from ProjetItems, so it must be kept in step by whatever
        /// changes the items.
        /// </summary>
        decimal TotalAmount;
        List<DALLALIN.RENRIRA.AndroidModel.PayMode> PayModes { get; set; }

        DALLALIN.RENRIRA.AndroidModel.PayMode PayMode { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }


        /// <summary>
        /// Projects on this card whose counts can be refunded.
        /// </summary>
        List<MemberTimesCountProjectItemExtend> ProjetItems { get; set; }


        string Description { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            PayModes = MemberData.GetRechargePayModes();
            PayMode = PayModes.FirstOrDefault();
            // A failed query gives an empty list, so Submit reports that there is nothing to
            // refund.
            ProjetItems = await Invoke(() => new MemberApi().MemberTimesCountQuery(Member.Id)) ?? new();
        }

        /// <summary>
        /// 改退次次数（0到剩余次数），退款金额跟着按单价重算
        /// </summary>
        private void ChangeQuantity(MemberTimesCountProjectItemExtend item, int step)
        {
            // Clamped to the range 0 to Quantity: with 3 remaining, stepping +1 from 3 stays at 3,
            // and stepping -1 from 0 stays at 0.
            item.RefundQuantity = Math.Clamp(item.RefundQuantity + step, 0, item.Quantity);
            // Summed over every project: 2 counts at 15 plus 1 count at 30 gives 60.
            TotalAmount = ProjetItems.Sum(x => x.RefundQuantity * x.Price);
        }

        /// <summary>
        /// 计次退次：服务端扣次数，按单价退款，打印计次退款小票
        /// </summary>
        public override async Task Submit()
        {
            var refunds = ProjetItems.Where(x => x.RefundQuantity > 0).ToList();
            if (refunds.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择退次的项目和次数");
                return;
            }
            if (PayMode == null)
            {
                await AlertDialog.ShowErrorMessage("请选择退款方式");
                return;
            }
            // Each item carries, as strings, the refunded count and the count left after it; 5
            // remaining with 2 refunded gives 2 and 3.
            var items = refunds.Select(x => new VipTimesRefundItem
            {
                ItemNo = x.ProjectNo,
                ProjectName = x.ProjectName,
                CurrentTimesCount = x.RefundQuantity.ToString(),
                AftTimesCount = (x.Quantity - x.RefundQuantity).ToString(),
            }).ToList();
            // The same trade number goes to the server and onto the ticket as the refund number.
            var tradeNo = MemberBusiness.Instance.NewTradeNo();
            var response = await Invoke(() => new MemberApi().MemberTimesRefund(tradeNo, Member.Id, Description, items));
            if (response == null)
            {
                return;
            }
            await PrintHelper.PrintVipTimesRefundTicket(PrintTicketEnum.会员计次消费, new TimesRefundDataSource
            {
                MemberName = Member.Name,
                MemberMobile = Member.Mobile,
                Remark = Description ?? "",
                RefundAmount = TotalAmount,
                PayName = PayMode.Name,
                RefundNo = tradeNo,
                summaryCurrentTimes = refunds.Sum(x => x.RefundQuantity).ToString(),
                summaryAftTimes = refunds.Sum(x => x.Quantity - x.RefundQuantity).ToString(),
                VipTimesRefundItems = items,
            });
            await Close(DialogResult.Yes);
        }
    }
}
