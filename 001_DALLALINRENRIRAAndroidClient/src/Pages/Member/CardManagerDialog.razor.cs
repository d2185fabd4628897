using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidModel;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{

    public partial class CardManagerDialog : DALLALIN.RENRIRA.AndroidClient.Shared.BaseDialog<DialogResult>
    {
        // 密码
        string password;

        /// <summary>
        /// Adds "+" only when KeyCode is ModuleKeyCode.退会; every other key code shows no sign.
        /// </summary>
        string Sign
        {
            get
            {
                return KeyCode == ModuleKeyCode.退会 ? "+" : "";
            }
        }

        /// <summary>
        /// Any KeyCode other than 退会 falls back to the refund label.
        /// </summary>
        string BtnText
        {
            get
            {
                return KeyCode == ModuleKeyCode.退会 ? "退会" : "退款";
            }
        }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }


        /// <summary>
        /// Decides both Sign and BtnText, so one dialog serves two operations.
        /// </summary>
        [Parameter]
        public ModuleKeyCode KeyCode { get; set; }

    }
}
