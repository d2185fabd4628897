using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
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

    }
}
