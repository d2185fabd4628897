/*
 * Dialog that verifies a member, either by password through Submit or by an SMS code through
 * SendCode. Both paths end the same way: they raise OnAcceptClick with MemberId and close with
 * Yes.
 */
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using Microsoft.AspNetCore.Components;
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class VerificationMemberForm : BaseDialog<DialogResult>
    {
       
        /// <summary>
        /// Member id from the caller; null when not set.
        /// </summary>
        [Parameter]
        public string MemberId { get; set; }
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        /// <summary>
        /// Starts null, not as an empty string.
        /// </summary>
        private string txtValue;
        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// 会员手机号：有时可以短信验证
        /// </summary>
        [Parameter]
        public string Mobile { get; set; }

        /// <summary>
        /// 验证会员密码（member.pwd.valid），通过后交回
        /// </summary>
        public override async Task Submit()
        {
            // An empty password is rejected before any API call.
            if (string.IsNullOrEmpty(txtValue))
            {
                await AlertDialog.ShowErrorMessage("请输入会员密码");
                return;
            }
            // The lambda returns true once MemberVerificationPassword completes; when Invoke
            // returns false the input is cleared and the dialog stays open.
            var ok = await Invoke(async () => { await new DALLALIN.RENRIRA.AndroidBusiness.Apis.MemberApi().MemberVerificationPassword(MemberId, txtValue); return true; });
            if (!ok)
            {
                txtValue = string.Empty;
                return;
            }
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, MemberId));
            await Close(DialogResult.Yes);
        }

        /// <summary>
        /// 短信验证：给会员手机发验证码，输对了视同验证通过
        /// </summary>
        private async Task SendCode()
        {
            var sent = await Invoke(() => new DALLALIN.RENRIRA.AndroidBusiness.Apis.MemberApi().CheckMemberMessage(Mobile));
            // A null reply, or one without a code entry, ends here with nothing shown by this
            // method.
            if (sent == null || !sent.TryGetValue("code", out var code))
            {
                return;
            }
            // The expected code is handed to InputVerificationForm as correctResult, so the
            // comparison happens in that form and only its Yes result counts.
            var result = await AlertDialog.ShowDialog<InputVerificationForm, DialogResult>(new DialogCompOption()
            {
                Title = "短信验证",
                Size = BootstrapBlazor.Components.Size.Small,
                ComponentParamters = new Dictionary<string, object>()
                {
                    { nameof(InputVerificationForm.mobile), Mobile },
                    { nameof(InputVerificationForm.correctResult), code },
                }
            });
            // Any other result leaves this dialog open.
            if (result == DialogResult.Yes)
            {
                await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, MemberId));
                await Close(DialogResult.Yes);
            }
        }
    }
}
