using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    [Route("/member-recharge-reverse/{cardNo}")]
    public partial class MemberRechargeReversePage : DALLALIN.RENRIRA.AndroidClient.Shared.BasePage
    {
        /// <summary>
        /// Blazor matches route parameters without regard to case, so {cardNo} binds here.
        /// </summary>
        [Parameter]
        public string CardNo { get; set; }



        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        MemberCard Card { get; set; }

        string RechargeNo { get; set; }

        List<PayMode> PayModes { get; set; }

        decimal Amount { get; set; }

        decimal GiftAmount { get; set; }

        /// <summary>
        /// Derived on every read, never stored: Amount 100 plus GiftAmount 20 gives 120.
        /// </summary>
        decimal TotalAmount => Amount + GiftAmount;

        decimal GiftPoint { get; set; }

        PayMode PayMode { get; set; }

        Worker Worker { get; set; }

        string Description { get; set; }

        List<MemberRechargeOrderVModel> listData;

        MemberRechargeOrderVModel SelectRechargeOrder { get; set; }

        int pageCount, pageIndex, pageSize;
        string  ReturnUrl { get; }

        bool isLoading;


        MemberRechargeOrderVModel selectOrder;


        MemberCardRechargeSchemeResponse RechargeScheme { get; set; }


        /// <summary>
        /// False while no scheme is loaded, so a null RechargeScheme never throws here.
        /// </summary>
        bool IsFreeRecharge
        {
            get
            {
                return RechargeScheme != null && RechargeScheme.isFreeRecharge;
            }
        }

        /// <summary>
        /// Built fresh on each read, so IsFreeRecharge is checked at render time. The red warning
        /// that free visits are reclaimed too appears only for free-recharge schemes.
        /// </summary>
        RenderFragment ConfirmFragment
        {
            get
            {
                return builder =>
                {
                    // Sequence numbers 0 to 6 are fixed literals that render diffing relies on;
                    // keep them unique and constant when adding elements.
                    builder.OpenElement(0, "div");
                    builder.OpenElement(1, "BodyContent");
                    builder.AddContent(2, "确定要冲正此会员卡充值记录吗？");
                    if (IsFreeRecharge)
                    {
                        builder.OpenElement(3, "div");
                        builder.AddAttribute(4, "class", "mt-3");
                        builder.AddAttribute(5, "style", "color:red");
                        builder.AddContent(6, "冲正充值后，充值的免费次数也将会被同时冲正回收。");
                        // Closes the inner div, opened only in the free-recharge case; the two
                        // closes below always match the outer elements.
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                };
            }
        }
    }
}
