using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 支付方式（pos_pay_mode）
    /// </summary>
    [Table("pos_pay_mode")]
    public class PayMode : BaseEntity
    {
        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }

        /// <summary>
        /// 前台标识
        /// </summary>
        public int FrontFlag { get; set; }

        /// <summary>
        /// 钱箱标识
        /// </summary>
        public int MoneyBoxFlag { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 收入标识
        /// </summary>
        public int IncomeFlag { get; set; }

        /// <summary>
        /// 订单编码
        /// </summary>
        public int OrderNo { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
