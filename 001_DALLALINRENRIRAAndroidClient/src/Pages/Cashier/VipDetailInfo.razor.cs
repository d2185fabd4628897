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
    }
}
