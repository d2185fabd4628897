/*
 * Deducts uses from a member's count-based projects. On start it loads Member's projects, and the
 * user sets a ConsumeQuantity on each one to use. Submit collects the projects with a positive
 * quantity, works out the remaining count for each, and sends them under a new trade number. It
 * then prints and closes with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 会员次卡消费项目
    /// </summary>
    public partial class MemberConsumeTimesDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// Neither parameter has a default, so each is null unless the caller passes it.
        /// </summary>
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }
        [Parameter]
        public MemberCard Card { get; set; }
        /// <summary>
        /// Starts as an empty list, not null.
        /// </summary>
        private List<MemberTimesCountProjectItemExtend> ProjetItems { get; set; } = new();
        private string Description { get; set; } = string.Empty;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Member must be passed in, since its Id is read without a check; a null result
            // becomes an empty list.
            ProjetItems = await Invoke(() => new MemberApi().MemberTimesCountQuery(Member.Id)) ?? new();
        }

        /// <summary>
        /// 计次消费：扣本次消费的次数，打印计次消费小票
        /// </summary>
        public override async Task Submit()
        {
            // Only projects with a positive consume quantity are sent. The remaining count is
            // worked out here: 10 uses with 3 consumed gives AftQuantity 7.
            var items = ProjetItems.Where(x => x.ConsumeQuantity > 0).Select(x => new MemberTimesConsumeItem
            {
                ProjectId = x.ProjectId,
                ProjectNo = x.ProjectNo,
                ProjectName = x.ProjectName,
                ConsumeQuantity = x.ConsumeQuantity,
                AftQuantity = x.Quantity - x.ConsumeQuantity,
            }).ToList();
            // Stops with a message when nothing was selected.
            if (items.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择消费的项目和次数");
                return;
            }
            // Each call makes a new trade number; a null result returns and keeps the dialog open.
            var response = await Invoke(() => new MemberApi().MemberTimesConsume(MemberBusiness.Instance.NewTradeNo(), Member.Id, Description, items));
            if (response == null)
            {
                return;
            }
            // The ticket is printed from the server response and the entered description.
            await PrintHelper.PrintConsumeTimesTicket(PrintTicketEnum.会员计次消费, response, Description);
            await Close(DialogResult.Yes);
        }
    }
}
