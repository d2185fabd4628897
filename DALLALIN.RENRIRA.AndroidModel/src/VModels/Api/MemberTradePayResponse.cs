namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡支付结果（金额为元）
    /// </summary>
    public class MemberTradePayResponse
    {
        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 支付凭证号
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public string MemberNo { get; set; }

        /// <summary>
        /// 会员姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 卡面号
        /// </summary>
        public string CardFaceNo { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 支付前卡余额
        /// </summary>
        public decimal PreAmount { get; set; }

        /// <summary>
        /// 支付后卡余额
        /// </summary>
        public decimal AftAmount { get; set; }

        /// <summary>
        /// 支付前积分
        /// </summary>
        public decimal PrePoint { get; set; }

        /// <summary>
        /// 支付后积分
        /// </summary>
        public decimal AftPoint { get; set; }

        /// <summary>
        /// 支付时间
        /// </summary>
        public string PayTime { get; set; }
    }
}
