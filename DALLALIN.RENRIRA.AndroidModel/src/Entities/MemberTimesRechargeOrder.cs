using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员计次充值单（pos_member_times_recharge_order）
    /// </summary>
    [Table("pos_member_times_recharge_order")]
    public class MemberTimesRechargeOrder : BaseEntity
    {
        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 班次编号
        /// </summary>
        public string ShiftId { get; set; }

        /// <summary>
        /// 支付状态：1已支付，2部分退款
        /// </summary>
        public int PayStatus { get; set; }

        /// <summary>
        /// 充值状态："1"成功
        /// </summary>
        public string RechargeStatus { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 计次项目名称
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// 充值次数
        /// </summary>
        public decimal RechargeQuantity { get; set; }

        /// <summary>
        /// 赠送次数
        /// </summary>
        public decimal GiftQuantity { get; set; }

        /// <summary>
        /// 充值后次数
        /// </summary>
        public decimal TotalQuantity { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal ActualAmount { get; set; }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string PayTypeName { get; set; }

        /// <summary>
        /// 支付凭证
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 支付
        /// </summary>
        [Ignore]
        public List<MemberTimesRechargeOrderPay> Pays { get; set; }
    }
}
