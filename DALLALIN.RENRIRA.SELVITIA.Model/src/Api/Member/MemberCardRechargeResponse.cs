namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 会员卡充值响应结果
    /// </summary>
    public class MemberCardRechargeResponse
    {
        /// <summary>
        /// 单据状态
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 挂账单编号
        /// </summary>
        public string voucherNo { get; set; }

        /// <summary>
        /// 交易编号
        /// </summary>
        public string tradeNo { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string cardNo { get; set; }

        /// <summary>
        /// 会员卡面号
        /// </summary>
        public string cardFaceNo { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 操作之前储值余额
        /// </summary>
        public int preAmount { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public int rechargeAmount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public int giftAmount { get; set; }

        /// <summary>
        /// 操作之后储值余额
        /// </summary>
        public int aftAmount { get; set; }

        /// <summary>
        /// 操作之前累计积分
        /// </summary>
        public int prePoint { get; set; }

        /// <summary>
        /// 赠送积分
        /// </summary>
        public int giftPoint { get; set; }

        /// <summary>
        /// 操作之后累计积分
        /// </summary>
        public int aftPoint { get; set; }

        /// <summary>
        /// 充值时间
        /// </summary>
        public string rechargeDate { get; set; }

        /// <summary>
        /// 充值方式: 0:快速充值,1:方案充值
        /// </summary>
        public int rechargeType { get; set; }

        /// <summary>
        /// 赠送优惠券
        /// </summary>
        public string giftCoupon { get; set; }
    }
}
