/*
 * Dialog that toggles a member card between reported-lost and normal. Submit picks the operation
 * code from the card's current status and calls the member API with the entered password. It then
 * copies the returned status onto the card, shows a confirmation and closes with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidModel;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{

    public partial class CardManagerDialog : DALLALIN.RENRIRA.AndroidClient.Shared.BaseDialog<DialogResult>
    {
        // 密码
        string password;

        string Sign
        {
            get
            {
                // Only the 退会 key code gets a plus sign; every other key code gets an empty
                // string.
                return KeyCode == ModuleKeyCode.退会 ? "+" : "";
            }
        }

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


        [Parameter]
        public ModuleKeyCode KeyCode { get; set; }

        /// <summary>
        /// 卡状态操作：挂失的卡解挂，正常的卡挂失
        /// </summary>
        string OperationText => Card?.Status == 1 ? "解挂" : "挂失";

        /// <summary>
        /// 挂失或解挂（member.card.change：3 挂失，4 解挂）
        /// </summary>
        public override async Task Submit()
        {
            // Status 1 sends 4 to unlock; any other status, including 0, sends 3 to report the
            // card lost.
            var sign = Card.Status == 1 ? "4" : "3";
            // A null password is sent as an empty string.
            var response = await Invoke(() => new MemberApi().MemberCardManager(Card.CardNo, password ?? "", sign));
            // A null response leaves the card unchanged and the dialog open.
            if (response == null)
            {
                return;
            }
            // The message below uses the status the server returned, not a local flip.
            Card.Status = response.Status;
            await AlertDialog.ShowConfirm($"会员卡{Card.CardNo}{(Card.Status == 1 ? "已挂失" : "已解挂")}", "提示", false);
            await Close(DialogResult.Yes);
        }

    }
}
