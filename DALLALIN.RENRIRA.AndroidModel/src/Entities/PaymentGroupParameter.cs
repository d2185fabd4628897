using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 线上支付分组参数（pos_payment_group_parameter）
    /// </summary>
    [Table("pos_payment_group_parameter")]
    public class PaymentGroupParameter : BaseEntity
    {
        /// <summary>
        /// 本地标识
        /// </summary>
        public int LocalFlag { get; set; }

        /// <summary>
        /// 标识
        /// </summary>
        public string Sign { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Body { get; set; }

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
