using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    [Route("/member-index/{Query?}")]
    [Route("/member-index-module/{Module:int}/{Query?}")]
    public partial class MemberIndexPage : DALLALIN.RENRIRA.AndroidClient.Shared.BasePage
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        /// <summary>
        /// Optional in both routes, so Query stays null when the URL leaves it out.
        /// </summary>
        [Parameter]
        public string Query { get; set; }
        /// <summary>
        /// Only the member-index-module route binds Module; through /member-index it stays at its
        /// default of 0.
        /// </summary>
        [Parameter]
        public int Module { get; set; }
        protected override bool EnabledShortcutKey => true;

        MemberInfoPlanComp refMemInfoPlan;
        DALLALIN.RENRIRA.AndroidModel.Member selectMember;
        MemberCard selectCard;
        string InputQuery { get; set; }


        string _identificateCode;

        string _selectStyle;

        bool disabledPrintMemberWhenRecharge;
    }
}
