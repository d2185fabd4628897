/*
 * Payment enums used across the module; each OrderStaus member carries a MarkAttribute whose
 * Description MarkAttribute.GetDescription reads by reflection and caches under "EnumType.Name".
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace VelviNix
{
    /// <summary>
    /// 支付状态
    /// </summary>
    public enum OrderStaus
    {
        [MarkAttribute(Description = "支付异常")]
        Exception = 0,
        [MarkAttribute(Description = "支付中")]
        Pay = 1,
        [MarkAttribute(Description = "支付取消")]
        Cancelled = 2,
        [MarkAttribute(Description = "支付成功")]
        PaySuccess = 3,
        [MarkAttribute(Description = "支付失败")]
        PayFail = 4,
        [MarkAttribute(Description = "退款中")]
        Refund = 5,
        [MarkAttribute(Description = "退款成功")]
        RefundSuccess = 6,
        [MarkAttribute(Description = "退款失败")]
        RefundFail = 7,
        [MarkAttribute(Description = "退款异常")]
        RefundException = 8,
        /// <summary>
        /// Shares its Description with Pay, so description text cannot be mapped back to a single
        /// value.
        /// </summary>
        [MarkAttribute(Description = "支付中")]
        AllPaying = 9,
        [MarkAttribute(Description = "已完成")]
        Confirm = 10,
        [MarkAttribute(Description = "已拒绝")]
        Refusal = 11,
        [MarkAttribute(Description = "已取消")]
        Cancel = 12,
        [MarkAttribute(Description = "已失效")]
        Invalid = 13,
        [MarkAttribute(Description = "逻辑错误")]
        LOGICALERROR = 14,
        /// <summary>
        /// PayCancel and REFUNDED reuse the values 2 and 6, and ToString may return either name;
        /// both names carry identical Descriptions, so GetDescription gives the same text either
        /// way.
        /// </summary>
        [MarkAttribute(Description = "支付取消")]
        PayCancel = Cancelled,
        [MarkAttribute(Description = "退款成功")]
        REFUNDED = RefundSuccess
    }
    /// <summary>
    /// 支付方式
    /// </summary>
    public enum PayWay
    {
        /// <summary>
        /// No member has value 0, so default(PayWay) is not a named value.
        /// </summary>
        WXZF = 1,
        ZFBZF = 2
    }
    /// <summary>
    /// Only QRCode is numbered; Native, NotNative and MiniProgram follow as 1, 2 and 3, so
    /// inserting a member shifts them.
    /// </summary>
    public enum PayFlag
    {
        /// <summary>
        /// 付款码支付
        /// </summary>
        QRCode = 0,
        Native,
        NotNative,
        MiniProgram
    }


    /// <summary>
    /// Has no MarkAttribute, so GetDescription returns an empty string for its members.
    /// </summary>
    internal enum SignScene
    {
        /// <summary>
        /// 验证返回信息的sign
        /// </summary>
        CheckResponse,
        /// <summary>
        /// 验证异步通知信息的sign
        /// </summary>
        CheckNotify
    }
}
