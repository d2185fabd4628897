/*
 * Carries the channel, merchant code and key material for a payment channel. Check throws an error
 * built by MessageException for the first required value that is missing.
 */
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
    /// <summary>
    /// 支付参数
    /// </summary>
    public class PayParameterVModel
    {
        /// <summary>
        /// 通道类型
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// 商编
        /// </summary>
        public string MerchantCode { get; set; }

        /// <summary>
        /// 对等加密密钥
        /// </summary>
        public string AesSecret { get; set; }

        /// <summary>
        /// RSA私钥，私钥格式PKCS#8
        /// </summary>
        public string RsaPrivatekey { get; set; }

        /// <summary>
        /// 检查支付参数
        /// </summary>
        public void Check()
        {
            // The checks run in a fixed order: merchant code, then AES secret, then RSA key. A
            // caller therefore only sees the first missing field. Channel is not checked.
            if (MerchantCode.IsNullOrEmpty())
            {
                throw MessageException.GetException("支付商编不能为空");
            }

            if (AesSecret.IsNullOrEmpty())
            {
                throw MessageException.GetException("AesSecret不能为空");
            }

            if (RsaPrivatekey.IsNullOrEmpty())
            {
                throw MessageException.GetException("RsaPrivatekey不能为空");
            }
        }
    }
}
