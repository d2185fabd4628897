using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member
{
    /// <summary>
    /// 新增充值方案明细表
    /// </summary>
    public class MemberRechargeSchemeDetailVModel
    {
        /// <summary>
        /// 充值方案标识
        /// </summary>
        public long schemeId { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal rechargeAmount { get; set; }
        /// <summary>
        /// 赠送金额(正整数：送原价；负整数：送折扣率)
        /// </summary>
        public decimal giftAmount { get; set; }
        /// <summary>
        /// 赠送积分
        /// </summary>
        public decimal giftPoint { get; set; }
        /// <summary>
        /// 赠送礼品
        /// </summary>
        public MemberRechargeGiftLP lp { get; set; }
        /// <summary>
        /// 赠送优惠券
        /// </summary>
        public List<MemberRechargeGiftCoupon> coupons { get; set; }
    }

    /// <summary>
    /// 充值方案表-消费方提货券集合
    /// </summary>
    public class MemberRechargeGiftLP
    {
        /// <summary>
        /// 礼品标识
        /// </summary>
        public long giftId { get; set; }
        /// <summary>
        /// 礼品编码
        /// </summary>
        public string barCode { get; set; }
        /// <summary>
        /// 礼品名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 礼品规格
        /// </summary>
        public string specName { get; set; }
        /// <summary>
        /// 礼品数量
        /// </summary>
        public decimal lpNum { get; set; }
    }

    /// <summary>
    /// 充值方案表-优惠券集合
    /// </summary>
    public class MemberRechargeGiftCoupon
    {
        /// <summary>
        /// 优惠券标识
        /// </summary>
        public long couponId { get; set; }
        /// <summary>
        /// 优惠券编号
        /// </summary>
        public string couponNo { get; set; }
        /// <summary>
        /// 优惠券名称
        /// </summary>
        public string couponName { get; set; }
        /// <summary>
        /// 购买优惠券数量
        /// </summary>
        public decimal limtQuantity { get; set; }
        /// <summary>
        /// 送优惠券数量
        /// </summary>
        public decimal quantity { get; set; }
    }
}
