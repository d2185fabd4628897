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
            cancelKey = "cancel";
            changeVipKey = "change";
        }

        /// <summary>
        /// 给会员充值，充好后交回新的会员
        /// </summary>
        private async Task Recharge()
        {
            Member recharged = null;
            await AlertDialog.ShowDialog<VipRechargeDialog, DialogResult>(new DialogCompOption()
            {
                Title = "会员充值",
                ComponentParamters = new Dictionary<string, object>()
                {
                    { nameof(VipRechargeDialog.Member), member },
                    { nameof(VipRechargeDialog.ModuleKeyCode), ModuleKeyCode.CARD_AMOUNT_CHANGE },
                    { nameof(VipRechargeDialog.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e => recharged = (Member)e.Data) },
                }
            });
            if (recharged != null)
            {
                member = recharged;
                await Close(new TransparentEventArgs(this, recharged, TransparentAction.Notify));
            }
        }
    }
}
