using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员卡充值单（pos_card_recharge_order）
    /// </summary>
    [Table("pos_card_recharge_order")]
    public class CardRechargeOrder : BaseEntity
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
        /// 会员编码
        /// </summary>
        public string MemberNo { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 卡面号
        /// </summary>
        public string CardFaceNo { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal ChargeAmount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal GiftAmount { get; set; }

        /// <summary>
        /// 赠送积分
        /// </summary>
        public decimal GiftPoint { get; set; }

        /// <summary>
        /// 赠送明细
        /// </summary>
        public string GiftDetail { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal ActualAmount { get; set; }

        /// <summary>
        /// 充值前余额
        /// </summary>
        public decimal PreAmount { get; set; }

        /// <summary>
        /// 充值后余额
        /// </summary>
        public decimal AftAmount { get; set; }

        /// <summary>
        /// 充值前积分
        /// </summary>
        public decimal PrePoint { get; set; }

        /// <summary>
        /// 充值后积分
        /// </summary>
        public decimal AftPoint { get; set; }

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
        /// 是否补打
        /// </summary>
        public bool RePrint { get; set; }

        /// <summary>
        /// 赠送的优惠券
        /// </summary>
        [Ignore]
        public List<GiftCouponItem> CouponList { get; set; }

        /// <summary>
        /// 支付
        /// </summary>
        [Ignore]
        public List<CardRechargeOrderPay> Pays { get; set; }
    }
}
