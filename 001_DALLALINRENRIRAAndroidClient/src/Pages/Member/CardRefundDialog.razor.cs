using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{

    public partial class CardRefundDialog : DALLALIN.RENRIRA.AndroidClient.Shared.BaseDialog<DialogResult>
    {
        // 密码
        string password;


        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }


        /// <summary>
        /// Result of the card-cancel check, handed in by the caller alongside Member and Card.
        /// </summary>
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.VModels.Api.MemberCardCancelCheckResponse Data { get; set; }
    }
}
