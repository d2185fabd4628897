/*
 * Verification-code dialog. The expected code arrives as a parameter, and the typed code must
 * match it before the mobile number is passed to OnAcceptClick and the dialog closes with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    /// <summary>
    /// 输入验证码
    /// </summary>
    public partial class InputVerificationForm : BaseDialog<DialogResult>
    {
        string _correctResult;

        string txtValue;
        BootstrapInput<string> validateInput;

        EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }
        string _mobile;
        [Parameter] public string mobile { get => _mobile; set => _mobile = value; }

        [Parameter]
        public string correctResult { get; set; }
         
        protected override bool EnabledShortcutKey => true;

        protected override void OnParametersSet()
        {
            // Copies the expected code on every parameter update, so Submit compares against the
            // latest value passed in.
            _correctResult = correctResult;
        }

        /// <summary>
        /// 验证码与发出的相同才通过
        /// </summary>
        public override async Task Submit()
        {
            // Empty input fails. Otherwise the trimmed text must equal the expected code exactly,
            // with case counted.
            if (string.IsNullOrEmpty(txtValue) || txtValue.Trim() != _correctResult)
            {
                await AlertDialog.ShowErrorMessage("验证码不正确");
                return;
            }
            // The callback carries the mobile parameter, not the typed code.
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, _mobile));
            await Close(DialogResult.Yes);
        }
    }
}
