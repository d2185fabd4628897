using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 线上支付参数（pos_payment_parameter）
    /// </summary>
    [Table("pos_payment_parameter")]
    public class PaymentParameter : BaseEntity
    {
        /// <summary>
        /// 内容
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// 是否OEM
        /// </summary>
        public int IsOem { get; set; }

        /// <summary>
        /// 本地标识
        /// </summary>
        public int LocalFlag { get; set; }

        /// <summary>
        /// 标识
        /// </summary>
        public string Sign { get; set; }

        /// <summary>
        /// 设备Sns
        /// </summary>
        public string DeviceSns { get; set; }

        /// <summary>
        /// CertText
        /// </summary>
        public string CertText { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        public string Enabled { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }
    }
}
