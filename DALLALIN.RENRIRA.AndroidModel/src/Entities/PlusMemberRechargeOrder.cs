using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 付费会员购买单（pos_member_plus_recharge_order）
    /// </summary>
    [Table("pos_member_plus_recharge_order")]
    public class PlusMemberRechargeOrder : BaseEntity
    {
        /// <summary>
        /// 客户端单号
        /// </summary>
        public string ClientId { get; set; }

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
        public int PaymentStatus { get; set; }

        /// <summary>
        /// 订单状态："1"成功
        /// </summary>
        public string OrderStatus { get; set; }

        /// <summary>
        /// 付费会员方案编号
        /// </summary>
        public string PlusProgrammeId { get; set; }

        /// <summary>
        /// 付费会员方案明细编号
        /// </summary>
        public string PlusDetailId { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string MemberNo { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 会员手机号
        /// </summary>
        public string MemberMobileNo { get; set; }

        /// <summary>
        /// 会员卡面号
        /// </summary>
        public string CardFaceNo { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public decimal SaleAmount { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivableAmount { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 购买前积分
        /// </summary>
        public decimal PrePoint { get; set; }

        /// <summary>
        /// 本次积分
        /// </summary>
        public decimal AddPoint { get; set; }

        /// <summary>
        /// 购买后积分
        /// </summary>
        public decimal AftPoint { get; set; }

        /// <summary>
        /// 支付
        /// </summary>
        [Ignore]
        public List<PlusMemberRechargeOrderPay> Pays { get; set; }
    }
}
