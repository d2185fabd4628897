using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidModel.VModels;

#pragma warning disable BL0007
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 充值会员卡
    /// </summary>
    public class CardRechargeDialog : BaseDialog<DialogResult>
    {
        private decimal rechargeAmount = 0;

        private decimal giftAmount = 0;

        private decimal giftPoint = 0;

        private PayMode? payMode;
        /// <summary>
        /// The first tag is 0.00, so a zero amount is offered alongside the preset values.
        /// </summary>
        private List<decimal> amountTags = new List<decimal>() { 0.00M, 500.00M, 1000.00M, 2000.00M, 3000.00M, 4000.00M, 5000.00M, 8000.00M, 10000.00M };

        private bool inputPcFlag = true;

        /// <summary>
        /// The gift amount is added to the recharge, but giftPoint is not. A recharge of 1000 with
        /// a gift of 200 gives 1200.
        /// </summary>
        private decimal TotalAmount
        {
            get => rechargeAmount + giftAmount;
        }

        private Worker? worker = null;

        private bool freeFlag = false;
        private string? description = null;

        /// <summary>
        /// 可用的付款方式
        /// </summary>
        List<PayMode> payModes = new List<PayMode>();

        private string rechargeSchemeDesc = string.Empty;
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = default!;
        [Parameter]
        public MemberCard Card { get; set; } = default!;
        /// <summary>
        /// Defaults to an empty AuthVModel, so Auth is not null unless a caller passes null.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public AuthVModel Auth { get; set; } = new AuthVModel();
        List<ElecCoupon>? couponList = new List<ElecCoupon>();
        MemberCardRechargeSchemeResponse? scheme = null;
        private string busNo = default!;
    }
}
#pragma warning restore BL0007
