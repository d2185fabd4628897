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
    }
}
