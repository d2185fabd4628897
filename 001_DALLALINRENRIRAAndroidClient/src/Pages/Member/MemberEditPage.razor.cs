using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using System.ComponentModel.DataAnnotations;
using DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    [Route("/member-edit/{isAdd:bool}/{mobile?}/{key?}")]
    public partial class MemberEditPage : DALLALIN.RENRIRA.AndroidClient.Shared.BasePage
    {


        /// <summary>
        /// EditorRequired only warns at component use; the route marks {mobile?} optional, so
        /// navigation without it leaves Mobile null.
        /// </summary>
        [Parameter, EditorRequired]
        public string Mobile { get; set; }
        /// <summary>
        /// The bool constraint means a URL segment that is not true or false does not match this
        /// route.
        /// </summary>
        [Parameter]
        public bool IsAdd { get; set; }
        [Parameter]
        public string Key { get; set; }


        string ReturnUrl { get; }

        /// <summary>
        /// Title and BtnText switch together on IsAdd.
        /// </summary>
        string Title => IsAdd ? "添加会员" : "编辑会员";

        string BtnText => IsAdd ? "保存" : "完成";


        DALLALIN.RENRIRA.AndroidModel.Member member;

        List<MemberCard> cards;


        MemberBaseInfoComp refBaseInfo;
        GoBackNav refBackNav;

        MemberOperation operation;
    }
}
