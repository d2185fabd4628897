using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member
{
    /// <summary>
    /// A member profile. All fields are plain settable properties with no validation. DateTime
    /// fields default to DateTime.MinValue when they are not set.
    /// </summary>
    public class MemberVModel
    {
        public long id { get; set; }
        /// <summary>
        /// 租户ID
        /// </summary>
        public string tenantId { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 性别（1男2女 ）
        /// </summary>
        public int sex { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string linkphone { get; set; }
        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime birthday { get; set; }
        /// <summary>
        /// 日期类型（0阳历 1 阴历）
        /// </summary>
        public int isSolar { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// qq
        /// </summary>
        public string qq { get; set; }
        /// <summary>
        /// 国籍
        /// </summary>
        public string nation { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string address { get; set; }
        /// <summary>
        /// 推荐会员标识
        /// </summary>
        public string referMemberId { get; set; }
        /// <summary>
        /// 已弃用
        /// </summary>
        public string cardNo { get; set; }
        /// <summary>
        /// 已弃用
        /// </summary>
        public int cardNum { get; set; }
        /// <summary>
        /// 存储类别
        /// </summary>
        public string storageType { get; set; }
        /// <summary>
        /// 存储物理地址
        /// </summary>
        public string storageAddress { get; set;}
        /// <summary>
        /// 会员类型 M401100003
        /// </summary>
        public string memberTypeNo { get; set; }
        /// <summary>
        /// 会员等级
        /// </summary>
        public long memberLevelId { get; set; }
        /// <summary>
        /// 会员等级
        /// </summary>
        public string memberLevelNo { get; set; }
        /// <summary>
        /// 真实姓名
        /// </summary>
        public string realName { get; set; }
        /// <summary>
        /// 会员来源
        /// </summary>
        public string sourceNo { get; set; }
        /// <summary>
        /// 注册证件类型
        /// </summary>
        public string cryTypeNo { get; set; }
        /// <summary>
        /// 注册证件号
        /// </summary>
        public string cryNo { get; set; }
        /// <summary>
        /// 无卡会员 会员密码
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// ip地址
        /// </summary>
        public string ipAdress { get; set; }
        /// <summary>
        /// 是否为微信会员
        /// </summary>
        public int wechatFlag { get; set; }
        /// <summary>
        /// 微信标识
        /// </summary>
        public  string wid { get; set; }
        /// <summary>
        /// 微信opid
        /// </summary>
        public string openId { get; set; }
        /// <summary>
        /// 头像地址
        /// </summary>
        public string headimgurl { get; set; }
        /// <summary>
        /// 免密金额
        /// </summary>
        public decimal npAmount { get; set; }
        /// <summary>
        /// 是否开启免密 0 开启 1 关闭
        /// </summary>
        public int isNoPwd { get; set; }
        /// <summary>
        /// 零钱=基础储值+赠送储值
        /// </summary>
        public decimal smallChangeAmount { get; set; }
        /// <summary>
        /// 会员当前的储值总额 = 通用储值+礼品卡储值+分阶储值
        /// </summary>
        public decimal totalAmount { get; set; }
        /// <summary>
        /// 累计金额(排除重复单据)
        /// </summary>
        public decimal totalOrderAmount { get; set; }
        /// <summary>
        /// 通用储值
        /// </summary>
        public decimal globalAmount { get; set; }
        /// <summary>
        /// 充值赠送
        /// </summary>
        public decimal giftAmount { get; set; }
        /// <summary>
        /// 返还分阶储值
        /// </summary>
        public decimal stageAmount { get; set; }
        /// <summary>
        /// 累计积分
        /// </summary>
        public decimal totalPoint { get; set; }
        /// <summary>
        /// 充值实付
        /// </summary>
        public decimal rechargeAmount { get; set; }
        /// <summary>
        /// 累计赠送金额
        /// </summary>
        public decimal rechargeGiftAmount { get; set; }
        /// <summary>
        /// 累计赠送积分
        /// </summary>
        public decimal rechargePoint { get; set; }
        /// <summary>
        /// 累计消费金额
        /// </summary>
        public decimal consumeAmount { get; set; }
        /// <summary>
        /// 累计消费积分
        /// </summary>
        public decimal consumePoint { get; set; }
        /// <summary>
        /// 累计总积分
        /// </summary>
        public decimal grandTotalPoint { get; set; }
        /// <summary>
        /// 已使用积分
        /// </summary>
        public decimal usedPoint { get; set; }
        /// <summary>
        /// 充值次数
        /// </summary>
        public int rechargeCount { get; set; }
        /// <summary>
        /// 消费次数
        /// </summary>
        public int consumeCount { get; set; }
        /// <summary>
        /// 计次总消费金额
        /// </summary>
        public decimal jcConsumeAmount { get; set; }
        /// <summary>
        /// 计次总消费次数
        /// </summary>
        public int jcConsumeCount { get; set; }
        /// <summary>
        /// 总计次(储值计次 + 计时计次)
        /// </summary>
        public int totalConsumeTimes { get; set; }
        /// <summary>
        /// 计次充值
        /// </summary>
        public int ticketsRechargeCount { get; set; }
        /// <summary>
        /// 计次消费
        /// </summary>
        public int ticketsConsumeCount { get; set; }
        /// <summary>
        /// 当前计次余额
        /// </summary>
        public int ticketsCount { get; set; }
        /// <summary>
        /// 付费优惠券金额
        /// </summary>
        public decimal plusCouponAmount { get; set; }
        /// <summary>
        /// 付费价格折扣金额
        /// </summary>
        public decimal plusPirceDiscountAmount { get; set; }
        /// <summary>
        /// 付费商品折扣金额
        /// </summary>
        public decimal plusProductAmount { get; set; }
        /// <summary>
        /// 积分有效期
        /// </summary>
        public string pointValiditDate { get; set; }
        /// <summary>
        /// 售卡金额
        /// </summary>
        public decimal initAmount { get; set; }
        /// <summary>
        /// 开卡门店标识
        /// </summary>
        public long shopId { get; set; }
        /// <summary>
        /// 开卡门店编号
        /// </summary>
        public string shopNo { get; set; }
        /// <summary>
        /// 开卡门店名称
        /// </summary>
        public string shopName { get; set; }
        /// <summary>
        /// pos机号
        /// </summary>
        public string posNo { get; set; }
        /// <summary>
        /// 开卡员编号
        /// </summary>
        public string workerNo { get; set; }
        /// <summary>
        /// 入会时间
        /// </summary>
        public DateTime joinTime { get; set; }
        /// <summary>
        /// 首次消费时间
        /// </summary>
        public DateTime firstConsumeTime { get; set; }
        /// <summary>
        /// 最近消费时间
        /// </summary>
        public DateTime lastConsumeTime { get; set; }
        /// <summary>
        /// 首次消费门店
        /// </summary>
        public long firstConsumeStoreId { get; set; }
        /// <summary>
        /// 最近消费门店
        /// </summary>
        public long lastConsumeStoreId { get; set; }
        /// <summary>
        /// 信用金额
        /// </summary>
        public decimal creditAmount { get; set; }
        /// <summary>
        /// 销售员
        /// </summary>
        public string salesClerk { get; set; }
        /// <summary>
        /// 是否为plus会员
        /// </summary>
        public int isPlusRecord { get; set; }
        /// <summary>
        /// plus会员截至时间
        /// </summary>
        public DateTime plusEndDate { get; set; }
        /// <summary>
        /// 推荐会员1标识
        /// </summary>
        public long refMemberId1 { get; set; }
        /// <summary>
        /// 推荐会员2标识
        /// </summary>
        public long refMemberId2 { get; set; }
        /// <summary>
        /// 推荐会员3标识
        /// </summary>
        public long refMemberId3 { get; set; }
        /// <summary>
        /// 会员佣金
        /// </summary>
        public decimal commissionAmount { get; set; }
        /// <summary>
        /// 清零佣金
        /// </summary>
        public decimal outCommissionAmount { get; set; }
        /// <summary>
        /// 冻结佣金
        /// </summary>
        public decimal freezeCommissionAmount { get; set; }
        /// <summary>
        /// 扩展信息1
        /// </summary>
        public string ext1 { get; set; }
        /// <summary>
        /// 扩展信息2
        /// </summary>
        public string ext2 { get;set; }
        /// <summary>
        /// 扩展信息3
        /// </summary>
        public string ext3 { get; set; }
        /// <summary>
        /// 是否删除，0未删除,1已删除
        /// </summary>
        public int deleteFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 集团标识
        /// </summary>
        public long groupId { get; set; }
        /// <summary>
        /// 集团编码
        /// </summary>
        public string groupNo { get; set; }
        /// <summary>
        /// 授权服务员标识
        /// </summary>
        public long refWorkerId { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string createUser { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createDate { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string modifyUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime modifyDate { get; set; }
    }
}
