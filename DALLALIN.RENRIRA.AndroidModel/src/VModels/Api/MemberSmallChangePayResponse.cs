namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员零钱支付（存入）结果
    /// </summary>
    public class MemberSmallChangePayResponse
    {
        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 凭证号
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 本次支付（存入）的零钱
        /// </summary>
        public decimal ChangeAmount { get; set; }

        /// <summary>
        /// 之前的零钱余额
        /// </summary>
        public decimal PreAmount { get; set; }

        /// <summary>
        /// 之后的零钱余额
        /// </summary>
        public decimal AftAmount { get; set; }
    }
}
