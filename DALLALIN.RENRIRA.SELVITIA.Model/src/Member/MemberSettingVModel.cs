using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member
{
    /// <summary>
    /// Every switch here is held as a string, not a bool, so checks must compare against the stored
    /// value text. birthdayDays, pointValidTerm and the point values are ints, and noPasswordAmount
    /// is a decimal.
    /// </summary>
    public class MemberSettingVModel
    {
        /// <summary>
        /// 会员卡信息显示方式
        /// </summary>
        public string cardDisplayFlag { get; set; }
        /// <summary>
        /// 会员卡手机号信息显示方式
        /// </summary>
        public string mobileDisplayFlag { get; set; }
        /// <summary>
        /// 会员卡姓名信息显示方式
        /// </summary>
        public string memberNameDisplayFlag { get; set; }
        /// <summary>
        /// 积分兑换现金或折扣需要输入密码验证
        /// </summary>
        public string pointPayPwdFlag { get; set; }
        /// <summary>
        /// 会员门店密码验证切换门店
        /// </summary>
        public string storePwdFlag { get; set; }
        /// <summary>
        /// 零积分不允许兑换礼品
        /// </summary>
        public string zeroPintGiftFlag { get; set; }
        /// <summary>
        /// 快捷支付信息变更需要密码验证
        /// </summary>
        public string timeProPayPwdFlag { get; set; }
        /// <summary>
        /// 礼品卡兑换需要输入会员密码验证
        /// </summary>
        public string pintGiftPwdFlag { get; set; }
        /// <summary>
        /// 开启生日优惠天数
        /// </summary>
        public string memberDayFlag { get; set; }
        /// <summary>
        /// 生日优惠天数
        /// </summary>
        public int birthdayDays { get; set; }
        /// <summary>
        /// 积分有效期(0永久)
        /// </summary>
        public int pointValidTerm { get; set; }
        /// <summary>
        /// 消费用 值积分
        /// </summary>
        public int pointConsumeValue { get; set; }
        /// <summary>
        /// 消费用 积分值 元
        /// </summary>
        public int pointConsumeMoneyValue { get; set; }
        /// <summary>
        /// 免密金额(0关闭)
        /// </summary>
        public decimal noPasswordAmount { get; set; }
        /// <summary>
        /// 开会员免密金额
        /// </summary>
        public string newHyNoPassword { get; set; }
        /// <summary>
        /// 消费小票打印会员卡号
        /// </summary>
        public string consumeCardNoPrintFlag { get; set; }
        /// <summary>
        /// 消费小票打印会员姓名
        /// </summary>
        public string consumeNamePrintFlag { get; set; }
        /// <summary>
        /// 消费小票打印会员手机号
        /// </summary>
        public string consumeMobilePrintFlag { get; set; }
        /// <summary>
        /// 消费小票打印会员积分
        /// </summary>
        public string consumePointPrintFlag { get; set; }
        /// <summary>
        /// 储值支付需要输入密码验证
        /// </summary>
        public string depositPwdFlag { get; set; }
        /// <summary>
        /// 可用的会员等级
        /// </summary>
        public string memberLevelIds { get; set; }
        /// <summary>
        /// pos登录是否必传会员等级
        /// </summary>
        public string posMemberLevelFlag { get; set; }
        /// <summary>
        /// 储值业务允许普通门店挑选会员
        /// </summary>
        public string depositPickFlag { get; set; }
        /// <summary>
        /// 10000余额以内 免密
        /// </summary>
        public string noPasswordFlag { get; set; }
        /// <summary>
        /// 查询会员是否仅查询当前门店的会员信息
        /// </summary>
        public string currentStoreMember { get; set; }
        /// <summary>
        /// 开通会员时是否免密
        /// </summary>
        public string openMemberNoPassword { get; set; }
        /// <summary>
        /// 开通会员时是否必填手机号
        /// </summary>
        public string openMemberNoPhone { get; set; }
        /// <summary>
        /// 开通会员时是否必填姓名
        /// </summary>
        public string openMemberNoName { get; set; }
        /// <summary>
        /// 会员等级自动升级( 0 不自动 1 每月末 审核等级 2 每年末审核等级)
        /// </summary>
        public string memberUpgrade { get; set; }
        /// <summary>
        /// 模糊查询会员
        /// </summary>
        public string scanCoupon_queryMember_auto { get; set; }
        /// <summary>
        /// 收银时是否开启限额
        /// </summary>
        public string posLimitAmountCheck { get; set; }
        /// <summary>
        /// 限额类型（1：退款限额,2:储值退款限额）
        /// </summary>
        public string limitType { get; set; }
        /// <summary>
        /// 限额金额
        /// </summary>
        public string limitAmount { get; set; }
        /// <summary>
        /// 储值消费是否发送电子小票
        /// </summary>
        public string sendElecBill { get; set; }
        /// <summary>
        /// 是否可切换支付方式
        /// </summary>
        public string memberChangeWallet { get; set; }
        /// <summary>
        /// 会员消费切换支付方式的选项(1:金汇支付 2:微信支付 3:支付宝支付 4:云闪付 5:翼支付 6:农行掌银支付 7:会员余额索引 5 7 34
        /// </summary>
        public string changeWalletSelect { get; set; }
        /// <summary>
        /// 是否可以手动切换会员支付方式，自动切换实体会员支付方式
        /// </summary>
        public string memberAutoChangePay { get; set; }
        /// <summary>
        /// 实体会员支付方式，自动切换实体会员支付方式的工具，这个会员走的支付方式
        /// </summary>
        public string memberChangePayWay { get; set; }
        /// <summary>
        /// 会员线下消费（是否走线上消费，付费会员是否走零售订单）
        /// </summary>
        public string memberNotOnLine { get; set; }
        /// <summary>
        /// 会员卡号和会员号是否相同，相同读取时自动转换
        /// </summary>
        public string memberCardEqualMemberNo { get; set; }
        /// <summary>
        /// 通用卡号强制录入会员卡
        /// </summary>
        public string forceMemberCardNo { get; set; }
        /// <summary>
        /// 是否开启会员消费后获得下次优惠券
        /// </summary>
        public string additionalDiscount { get; set; }
        /// <summary>
        /// 开启会员手机号验证
        /// </summary>
        public string memberMobileVerify { get; set; }
        /// <summary>
        /// 储值卡消费时不能享受商品赠送
        /// </summary>
        public string unSaleGiftCardCanNotUse { get; set; }
        /// <summary>
        /// 是否允许通过会员名称查询
        /// </summary>
        public string queryMemberFromName { get; set; }
    }
}
