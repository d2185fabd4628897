using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 交班单按支付方式的汇总（pos_shift_over_ticket_pay，也是交班统计SQL的结果）
    /// </summary>
    [Table("pos_shift_over_ticket_pay")]
    public class ShiftOverTicketPay : BaseEntity
    {
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public int BusinessType { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string TicketId { get; set; }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string PayModeName { get; set; }

        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string PayModeNo { get; set; }

        /// <summary>
        /// 班次编号
        /// </summary>
        public string ShiftId { get; set; }

        /// <summary>
        /// 班次名称
        /// </summary>
        public string ShiftName { get; set; }

        /// <summary>
        /// 班次编码
        /// </summary>
        public string ShiftNo { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }
    }
}
