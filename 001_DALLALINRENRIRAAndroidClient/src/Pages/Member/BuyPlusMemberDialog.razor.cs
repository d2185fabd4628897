using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 购买月卡对话框
    /// </summary>
    public class BuyPlusMemberDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// Set by the caller. Neither Member nor Card has a default, so each is null if the caller
        /// leaves it out.
        /// </summary>
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }
        [Parameter]
        public MemberCard Card { get; set; }

        private string Keyword { get; set; } = string.Empty;
        private List<PlusMemberRechargeScheme> Schemes { get; set; } = new List<PlusMemberRechargeScheme>();

        /// <summary>
        /// Null until a scheme is assigned, the same as PayMode below, so reads must check it
        /// first.
        /// </summary>
        private PlusMemberRechargeScheme? Scheme { get; set; }
        private string SchemeDesc { get; set; } = string.Empty;
        /// <summary>
        /// 付款方式
        /// </summary>
        private List<PayMode> PayModes { get; set; } = new List<PayMode>();
        /// <summary>
        /// 付款方式
        /// </summary>
        private PayMode? PayMode { get; set; }
    }

}
