/*
 * Page for three member operations chosen from the route: opening a card together with a new
 * member, issuing another card to an existing member, or editing a member's details.
 * OnParametersSetAsync picks the MemberOperation and either starts from an empty Member or loads
 * one by member id (Key) or by mobile. Save validates through the base-info component and calls
 * the API that matches the operation. On success it navigates to the member index with the
 * member's mobile, or with the card number when there is no mobile.
 */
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


        /// <summary>
        /// Set only in the constructor; Save appends the query segment to it.
        /// </summary>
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

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        public MemberEditPage()
        {
            ReturnUrl = "/member-index";
        }

        /// <summary>
        /// 开卡（没有会员时连会员一起开），发卡（给已有会员再发一张卡），或编辑会员资料
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            // Only an add with neither a mobile nor a key means a brand-new member; an add with
            // either one issues a card to the member it finds.
            if (IsAdd && string.IsNullOrEmpty(Mobile) && string.IsNullOrEmpty(Key))
            {
                operation = MemberOperation.AddCardAndMember;
                member = new DALLALIN.RENRIRA.AndroidModel.Member();
                cards = null;
                return;
            }
            operation = IsAdd ? MemberOperation.AddCard : MemberOperation.EditMember;
            // Key takes precedence over Mobile: when both are present, the lookup is by member id.
            var property = string.IsNullOrEmpty(Key) ? "mobile" : "mebId";
            var found = await Invoke(() => new AndroidBusiness.Apis.MemberApi().QueryMemberInfo(property, string.IsNullOrEmpty(Key) ? Mobile : Key));
            // On a failed lookup, member and cards keep their previous values, which are null on
            // the first load.
            if (found == null)
            {
                return;
            }
            cards = found.CardList;
            // The loaded member's card number is cleared, so the form's card field starts empty.
            found.CardNo = null;
            member = found;
        }

        /// <summary>
        /// 保存：校验后开卡、发卡或修改资料，回到会员页显示该会员
        /// </summary>
        private async Task Save()
        {
            var error = await refBaseInfo.Validate();
            if (error != null)
            {
                await AlertDialog.ShowErrorMessage(error);
                return;
            }
            var api = new AndroidBusiness.Apis.MemberApi();
            // In edit mode, an empty card number selects UpdateMemberSimple, and an entered one
            // selects UpdateMember.
            object result = operation switch
            {
                MemberOperation.AddCardAndMember => await Invoke(() => api.OpenNewMember(member)),
                MemberOperation.AddCard => await Invoke(() => api.OpenNewCard(member.Id, member.CardNo, member.CardTypeId, member.Password, member.Description, 0, member.Mobile)),
                _ => string.IsNullOrEmpty(member.CardNo) ? await Invoke(() => api.UpdateMemberSimple(member)) : await Invoke(() => api.UpdateMember(member)),
            };
            // A null result, for any operation, keeps the page open without navigating.
            if (result == null)
            {
                return;
            }
            // For example, an empty mobile with card number 8001 navigates to /member-index/8001.
            var query = string.IsNullOrEmpty(member.Mobile) ? member.CardNo : member.Mobile;
            NavigationManager.NavigateTo($"{ReturnUrl}/{query}");
        }
    }
}
