namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 换卡结果
    /// </summary>
    public class MemberCardExchangeResponse
    {

        /// <summary>
        /// 新卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 新卡面号
        /// </summary>
        public string FaceNo { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 储值总额（转入新卡）
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal GiftAmount { get; set; }
    }
}
