/*
 * Changes a member's password. Submit checks only that the new password is not empty and matches
 * its confirmation. It sends Member with the old and new passwords to the server, which judges the
 * old one. On a non-null result it shows a notice and closes with Yes.
 */
#pragma warning disable BL0007
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 修改会员密码对话框
    /// </summary>
    public partial class MemberEditPwdDialog : BaseDialog<DialogResult>
    {
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }
        [Parameter]
        public MemberCard Card { get; set; }
        /// <summary>
        /// These are public properties without [Parameter], so a parent cannot set them through
        /// dialog parameters. They are filled only inside the dialog.
        /// </summary>
        public string OldPwd { get; set; } = string.Empty;
        public string NewPwd { get; set; } = string.Empty;
        public string ReNewPwd { get; set; } = string.Empty;
        /// <summary>
        /// Starts at 1, not 0.
        /// </summary>
        public int PwdIndex { get; set; } = 1;
        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// 修改密码：新密码两次一致，原密码由服务端校验
        /// </summary>
        public override async Task Submit()
        {
            // IsNullOrEmpty lets a password of only spaces through.
            if (string.IsNullOrEmpty(NewPwd))
            {
                await AlertDialog.ShowErrorMessage("请输入新密码");
                return;
            }
            // The comparison is ordinal and case-sensitive.
            if (NewPwd != ReNewPwd)
            {
                await AlertDialog.ShowErrorMessage("两次输入的新密码不一致");
                return;
            }
            // OldPwd is sent as entered, even when empty.
            var result = await Invoke(() => new MemberApi().MemberEditPassword(Member, OldPwd, NewPwd));
            // A null result returns with the dialog still open and the fields unchanged.
            if (result == null)
            {
                return;
            }
            await AlertDialog.ShowConfirm("会员密码已修改", "提示", false);
            await Close(DialogResult.Yes);
        }
    }
}
#pragma warning restore BL0007
