namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡充值结果
    /// </summary>
    public class MemberCardRechargeResponse
    {

        /// <summary>
        /// 交易编号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 凭证号
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 会员卡面号
        /// </summary>
        public string CardFaceNo { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public string MemberNo { get; set; }

        /// <summary>
        /// 充值前余额
        /// </summary>
        public decimal PreAmount { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal RechargeAmount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal GiftAmount { get; set; }

        /// <summary>
        /// 充值后余额
        /// </summary>
        public decimal AftAmount { get; set; }

        /// <summary>
        /// 充值前积分
        /// </summary>
        public decimal PrePoint { get; set; }

        /// <summary>
        /// 赠送积分
        /// </summary>
        public decimal GiftPoint { get; set; }

        /// <summary>
        /// 充值后积分
        /// </summary>
        public decimal AftPoint { get; set; }

        /// <summary>
        /// 充值时间
        /// </summary>
        public string RechargeDate { get; set; }
    }
}
