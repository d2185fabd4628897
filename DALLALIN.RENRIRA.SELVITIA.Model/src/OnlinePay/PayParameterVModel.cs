/*
 * Holds the keys, merchant code and channel used for online payment. Check rejects the object when
 * a required value is missing.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay
{
    public class PayParameterVModel
    {
        /// <summary>
        /// 私钥
        /// </summary>
        public string RsaPrivatekey { get; set; }
        /// <summary>
        /// AES加密密钥
        /// </summary>
        public string AesSecret { get; set; }
        /// <summary>
        /// 商户号
        /// </summary>
        public string MerchantCode { get; set; }
        /// <summary>
        /// 支付通道：J3202,lorratec3博思佳付 dd3301科拓,dd3302星驰
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// Tests RsaPrivatekey, AesSecret and MerchantCode in that order and throws on the first
        /// one StringExtend.IsNullOrEmpty flags. Channel is not tested. For example, if AesSecret
        /// is empty, the second test throws and MerchantCode is never examined.
        /// </summary>
        public void Check()
        {
            if (StringExtend.IsNullOrEmpty(RsaPrivatekey))
            {
                // All three tests throw the same message, so the exception does not say which
                // value was missing.
                throw MessageException.GetException("支付参数不完整");
            }
            if (StringExtend.IsNullOrEmpty(AesSecret))
            {
                throw MessageException.GetException("支付参数不完整");
            }
            if (StringExtend.IsNullOrEmpty(MerchantCode))
            {
                throw MessageException.GetException("支付参数不完整");
            }
        }
    }
}
