using DALLALIN.RENRIRA.SELVITIA.Common;
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member
{
    /// <summary>
    /// 会员卡设置
    /// </summary>
    public class MemberCardVModel
    {
        /// <summary>
        /// Card record key. Holds 0 until it is assigned.
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 租户ID
        /// </summary>
        public string tenantId { get; set; }
        /// <summary>
        /// 集团标识
        /// </summary>
        public long groupId { get; set; }
        /// <summary>
        /// 公司标识
        /// </summary>
        public string groupNo { get; set; }
        /// <summary>
        /// 会员档案标识
        /// </summary>
        public long memberId { get; set; }
        /// <summary>
        /// 卡类型标识
        /// </summary>
        public long cardTypeId { get; set; }
        /// <summary>
        /// 卡类型编号
        /// </summary>
        public string cardTypeNo { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string cardNo { get; set; }
        /// <summary>
        /// 卡面号
        /// </summary>
        public string cardFaceNo { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 有卡 无卡介质  0有卡1无卡
        /// </summary>
        public int cardMedium { get; set; }
        /// <summary>
        /// 免密   0需要密码 1无密
        /// </summary>
        public int isNoPwd { get; set; }
        /// <summary>
        /// 免密金额
        /// </summary>
        public decimal npAmount { get; set; }
        /// <summary>
        /// 卡密码
        /// </summary>
        public string cardPwd { get; set; }
        /// <summary>
        /// 储值优先扣费方式 0礼品卡优先扣 1储值卡优先扣
        /// </summary>
        public int consumeDebitType { get; set; }
        /// <summary>
        /// 基础储值
        /// </summary>
        public decimal baseAmount { get; set; }
        /// <summary>
        /// 会员当前的储值总额 = 基础储值+礼品卡储值+分阶储值
        /// </summary>
        public decimal totalAmount { get; set; }
        /// <summary>
        /// 通用储值额
        /// </summary>
        public decimal globalAmount { get; set; }
        /// <summary>
        /// 礼品卡储值额
        /// </summary>
        public decimal giftAmount { get; set; }
        /// <summary>
        /// 返还分阶储值
        /// </summary>
        public decimal stageAmount { get; set; }
        /// <summary>
        /// 充值金额（不包含通道金额)
        /// </summary>
        public decimal rechargeAmount { get; set; }
        /// <summary>
        /// 累计赠送金额
        /// </summary>
        public decimal rechargeGiftAmount { get; set; }
        /// <summary>
        /// 累计消费金额
        /// </summary>
        public decimal consumeAmount { get; set; }
        /// <summary>
        /// 充值次数
        /// </summary>
        public int rechargeCount { get; set; }
        /// <summary>
        /// 消费次数
        /// </summary>
        public int consumeCount { get; set; }
        /// <summary>
        /// 售卡金额
        /// </summary>
        public decimal initAmount { get; set; }
        /// <summary>
        /// 操作会员时使用
        /// </summary>
        public string oldCardNo { get; set; }
        /// <summary>
        /// 状态 CardStatus 1 2 4
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 开卡店编号
        /// </summary>
        public string shopNo { get; set; }
        /// <summary>
        /// 开卡店名称
        /// </summary>
        public string shopName { get; set; }
        /// <summary>
        /// 开卡员编号
        /// </summary>
        public string workerNo { get; set; }
        /// <summary>
        /// POS机号
        /// </summary>
        public string posNo { get; set; }
        /// <summary>
        /// 门店编码id
        /// </summary>
        public long shopId { get; set; }
        /// <summary>
        /// 信用金额
        /// </summary>
        public decimal creditAmount { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 扩展信息1
        /// </summary>
        public string ext1 { get; set; }
        /// <summary>
        /// 扩展信息2
        /// </summary>
        public string ext2 { get; set; }
        /// <summary>
        /// 扩展信息3
        /// </summary>
        public string ext3 { get; set; }
        /// <summary>
        /// 错误密码计数
        /// </summary>
        public int countWrong { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime validDate { get; set; }
        /// <summary>
        /// 限在此店使用
        /// </summary>
        public int limitCount { get; set; }
        /// <summary>
        /// 来源标记 0自建 1云仓
        /// </summary>
        public string sourceSign { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createDate { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string createUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime modifyDate { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string modifyUser { get; set; }



        /// <summary>
        /// 获取显示的卡号
        /// </summary>
        public string displayCardNo
        {
            // Shows the face number when there is one and falls back to the card number otherwise.
            // For example, cardFaceNo empty and cardNo "A1" shows "A1".
            get
            {
                if (StringExtend.IsNullOrEmpty(cardFaceNo))
                {
                    return cardNo;
                }
                return cardFaceNo;
            }
        }
    }
}
