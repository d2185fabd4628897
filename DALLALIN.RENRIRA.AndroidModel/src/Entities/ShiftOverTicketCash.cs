using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 交班单现金明细（pos_shift_over_ticket_cash）
    /// </summary>
    [Table("pos_shift_over_ticket_cash")]
    public class ShiftOverTicketCash : BaseEntity
    {
        /// <summary>
        /// 卡充值现金
        /// </summary>
        public decimal CardRechargeCash { get; set; }

        /// <summary>
        /// 消费现金
        /// </summary>
        public decimal ConsumeCash { get; set; }

        /// <summary>
        /// 消费现金退款
        /// </summary>
        public decimal ConsumeCashRefund { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 赠品卡销售现金
        /// </summary>
        public decimal GiftCardSaleCash { get; set; }

        /// <summary>
        /// 付费会员现金充值
        /// </summary>
        public decimal PlusCashRecharge { get; set; }

        /// <summary>
        /// 次数现金充值
        /// </summary>
        public decimal TimesCashRecharge { get; set; }

        /// <summary>
        /// 合计现金
        /// </summary>
        public decimal TotalCash { get; set; }

        /// <summary>
        /// 卡现金退款
        /// </summary>
        public decimal CardCashRefund { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 备用金
        /// </summary>
        public decimal Imprest { get; set; }

        /// <summary>
        /// 编码折让现金入
        /// </summary>
        public decimal NoTransCashIn { get; set; }

        /// <summary>
        /// 编码折让现金出
        /// </summary>
        public decimal NoTransCashOut { get; set; }

        /// <summary>
        /// 零找零金额
        /// </summary>
        public decimal SmallChangeAmount { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string TicketId { get; set; }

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
