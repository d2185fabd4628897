/*
 * Adds page-binding helpers to a card recharge request: decimal Bind properties that read and
 * write the base class's integer amounts scaled by 100, and two methods that switch the request
 * between free recharge and a chosen scheme by writing through those properties.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 会员卡充值请求扩展
    /// </summary>
    public class MemberCardRechargeExtendRequest : MemberCardRechargeRequest
    {
        /// <summary>
        /// 开启自由充值
        /// </summary>
        public void OpenFreeRecharge()
        {
            RechargeAmountBind = 0;
            GiftAmountBind = 0;
            GiftPointBind = 0;
            schemeId = 0;
            freeFlag = 1;
        }

        /// <summary>
        /// 开启方案充值
        /// </summary>
        public void OpenSchemeRecharge(MemberRechargeSchemeDetailVModel detail)
        {
            // Writes through the Bind setters, so scheme values are multiplied by 100 into the
            // integer fields; a null detail throws NullReferenceException.
            RechargeAmountBind = detail.rechargeAmount;
            GiftAmountBind = detail.giftAmount;
            GiftPointBind = detail.giftPoint;
            schemeId = detail.schemeId;
            freeFlag = 0;
        }

        /// <summary>
        /// 充值金额（页面绑定）
        /// </summary>
        public decimal RechargeAmountBind
        {
            // The stored integer is 100 times the shown value: a stored 1234 reads back as 12.34.
            get => (decimal)rechargeAmount / 100;
            // The cast truncates toward zero after scaling, so 12.345 becomes 1234 and reads back
            // as 12.34; a scaled value outside the int range throws OverflowException.
            set => rechargeAmount = (int)(value * 100);
        }

        /// <summary>
        /// 赠送金额（页面绑定）
        /// </summary>
        public decimal GiftAmountBind
        {
            // Same scaling and truncation as RechargeAmountBind.
            get => (decimal)giftAmount / 100;
            set => giftAmount = (int)(value * 100);
        }

        /// <summary>
        /// 赠送积分（页面绑定）
        /// </summary>
        public decimal GiftPointBind
        {
            // Gift points use the same factor of 100, so a stored 250 binds as 2.5.
            get => (decimal)giftPoint / 100;
            set => giftPoint = (int)(value * 100);
        }
    }
}
