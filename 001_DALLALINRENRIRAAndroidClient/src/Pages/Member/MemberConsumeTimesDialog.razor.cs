using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 会员次卡消费项目
    /// </summary>
    public class MemberConsumeTimesDialog : BaseDialog<DialogResult>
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
    }
}
