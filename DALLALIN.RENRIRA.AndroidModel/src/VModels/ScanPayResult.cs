namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
    /// <summary>
    /// 扫码支付结果：线上支付的结果，加上付款码（会员卡支付时带会员卡支付结果）
    /// </summary>
    public class ScanPayResult : CardPayResultVModel
    {
        /// <summary>
        /// 付款码
        /// </summary>
        public string AuthCode { get; set; }
    }
}
