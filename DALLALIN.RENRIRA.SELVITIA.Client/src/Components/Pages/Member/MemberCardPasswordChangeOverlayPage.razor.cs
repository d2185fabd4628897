/*
 * Overlay for changing a member card password. OnEnter checks the three inputs in order: the new
 * password is not empty, the confirmation is not empty, the new password differs from the old one,
 * and the two new entries match. It then encrypts the old and new passwords with
 * DesUtils.EncryptString and sends them with the member id. On success it shows an alert and
 * closes the overlay with true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using System.Timers;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public partial class MemberCardPasswordChangeOverlayPage : BaseOverlayComp
    {
        [Inject]
        private MemberService MemberService { get; set; }
        [Parameter]
        public MemberExtendVModel Member { get; set; }

        /// <summary>
        /// Current password from the input; it may stay empty.
        /// </summary>
        private string Password { get; set; } = string.Empty;

        private string NewPassword { get; set; } = string.Empty;

        private string ReNewPassword { get; set; } = string.Empty;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        protected override async Task OnEnter()
        {
            await InvokeInLoading(async () =>
            {
                ThrowMsgExIF(StringExtend.IsNullOrEmpty(NewPassword), "新密码不能为空");
                ThrowMsgExIF(StringExtend.IsNullOrEmpty(ReNewPassword), "确认密码不能为空");
                // The comparison is exact, so an empty current password passes this check whenever
                // a new password was entered.
                ThrowMsgExIF(Password.Equals(NewPassword), "新密码不能与原密码一样");
                ThrowMsgExIF(!NewPassword.Equals(ReNewPassword), "两次输入密码不一致");
                string oldPassword = string.Empty;
                string newPassword = string.Empty;
                // An empty current password is sent as an empty string rather than encrypted.
                if(!StringExtend.IsNullOrEmpty(Password))
                {
                    oldPassword = DesUtils.EncryptString(Password);
                }
                if (!StringExtend.IsNullOrEmpty(NewPassword))
                {
                    newPassword = DesUtils.EncryptString(NewPassword);
                }
                // Requires the Member parameter to be set, because its id identifies whose
                // password changes.
                await MemberService.MemberUpdatePassword(Member.id, oldPassword, newPassword);
            }, async () =>
            {
                await Alert(new DialogParameter
                {
                    Message = "密码修改成功",
                    Type = DialogType.OperationSuccess
                });
                // The success step closes with true so the caller can tell the change went
                // through.
                await Close(true);
            });

        }
    }
}
