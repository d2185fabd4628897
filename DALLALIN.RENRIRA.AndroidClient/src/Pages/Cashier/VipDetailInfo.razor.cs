/*
 * Dialog showing one member's details; its result type is TransparentEventArgs, so closing can
 * hand data back. Recharge closes with rechargeKey as the data, and the caller compares against
 * that constant.
 */
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidBusiness;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidModel.Dtos;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    using Member = DALLALIN.RENRIRA.AndroidModel.Member;
    /// <summary>
    /// 会员查看详细
    /// </summary>
    public partial class VipDetailInfo: BaseDialog<TransparentEventArgs>
    {
        /// <summary>
        /// Member to show; null if the caller sets none.
        /// </summary>
        [Parameter]
        public Member member { get; set; }
        private string cancelKey;
        protected override bool EnabledShortcutKey => true;
        private string changeVipKey;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The keys are fixed strings set once at init.
            cancelKey = "cancel";
            changeVipKey = "change";
        }

        /// <summary>
        /// 充值：交给调用方打开会员充值（少叠一层弹窗）
        /// </summary>
        private Task Recharge()
        {
            return Close(new TransparentEventArgs(this, rechargeKey, TransparentAction.Accept));
        }

        /// <summary>
        /// 充值交回的数据
        /// </summary>
        public const string rechargeKey = "recharge";
    }
}
