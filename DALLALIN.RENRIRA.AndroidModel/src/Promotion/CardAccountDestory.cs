using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员卡退卡记录（pos_card_account_destory）
    /// </summary>
    [Table("pos_card_account_destory")]
    public class CardAccountDestory : BaseEntity
    {
        /// <summary>
        /// 班次编号
        /// </summary>
        public string ShiftId { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 状态：1已退卡
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal RefundMoney { get; set; }

        /// <summary>
        /// 退款方式编码
        /// </summary>
        public string PayNo { get; set; }

        /// <summary>
        /// 退款方式名称
        /// </summary>
        public string PayName { get; set; }
    }
}
