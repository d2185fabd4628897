namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// Card details returned after an exchange, including the stored-value balances carried over.
    /// </summary>
    public class MemberCardExchangeResponse
    {
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string cardNo { get; set; }

        /// <summary>
        /// 面卡号
        /// </summary>
        public string faceNo { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { get; set; }

        /// <summary>
        /// 储值总额
        /// </summary>
        public decimal totalAmount { get; set; }

        /// <summary>
        /// 常规金额
        /// </summary>
        public decimal globalAmount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal giftAmount { get; set; }

        /// <summary>
        /// 阶段金额
        /// </summary>
        public decimal stageAmount { get; set; }
    }
}
