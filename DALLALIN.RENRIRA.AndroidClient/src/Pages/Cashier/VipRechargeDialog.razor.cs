/*
 * Member recharge dialog. It picks the member's card and, depending on ModuleKeyCode, opens either
 * the times-recharge dialog or the stored-value card recharge dialog. After a confirmed recharge
 * it reloads the member and passes it to OnAcceptClick.
 */
using DALLALIN.RENRIRA.AndroidClient.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    using Member = DALLALIN.RENRIRA.AndroidModel.Member;
    /// <summary>
    /// 会员充值的弹窗
    /// </summary>
    public partial class VipRechargeDialog : BaseDialog<DialogResult>
    {
        EventCallback<TransparentEventArgs> OnAcceptClickEvent;
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        Member member;
        [Parameter]
        public Member Member { get => member; set => member = value; }

        ModuleKeyCode moduleKeyCode;
        [Parameter]
        public ModuleKeyCode ModuleKeyCode { get => moduleKeyCode; set => moduleKeyCode = value; }

        MemberCard card;

        protected override void OnParametersSet()
        {
            // Uses the default card first, else the first card with Status 0. The value is null
            // when the member is null or no card matches, and it is recomputed on every parameter
            // update.
            card = member?.DefaultCard ?? member?.CardList?.FirstOrDefault(x => x.Status == 0);
        }

        /// <summary>
        /// 充值：按模块打开储值卡充值或计次充值，办好后重新查询会员交回
        /// </summary>
        public override async Task Submit()
        {
            // Both dialogs receive the same Member and Card parameters.
            var parameters = new Dictionary<string, object>() { { "Member", member }, { "Card", card } };
            // MEMBER_TIMES_RECHARGE opens the times recharge; any other key opens the stored-value
            // card recharge.
            var result = moduleKeyCode == ModuleKeyCode.MEMBER_TIMES_RECHARGE
                ? await AlertDialog.ShowDialog<DALLALIN.RENRIRA.AndroidClient.Pages.Member.MemberRechargeTimesDialog, DialogResult>(new DialogCompOption() { Title = "计次充值", ComponentParamters = parameters })
                : await AlertDialog.ShowDialog<DALLALIN.RENRIRA.AndroidClient.Pages.Member.CardRechargeDialog, DialogResult>(new DialogCompOption() { Title = "储值卡充值", ComponentParamters = parameters });
            // A cancelled recharge leaves this dialog open.
            if (result != DialogResult.Yes)
            {
                return;
            }
            var reloaded = await Invoke(() => MemberBusiness.Instance.ReloadMember(member.Id));
            // When reloading returns null, the caller gets no callback, but the dialog still
            // closes with Yes.
            if (reloaded != null)
            {
                await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, reloaded));
            }
            await Close(DialogResult.Yes);
        }
    }
}
