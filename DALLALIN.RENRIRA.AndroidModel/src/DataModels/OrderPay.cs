using DALLALIN.RENRIRA.AndroidModel;
using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel.DataModels
{
    /// <summary>
    /// 订单支付（pos_order_pay）
    /// </summary>
    [Table("pos_order_pay")]
    public class OrderPay : BaseEntity
    {
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 卡后金额
        /// </summary>
        public decimal CardAftAmount { get; set; }

        /// <summary>
        /// 卡编码
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 完成日期
        /// </summary>
        public string FinishDate { get; set; }

        /// <summary>
        /// 输入金额
        /// </summary>
        public decimal InputAmount { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 凭证编码
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 银行类型
        /// </summary>
        public string BankType { get; set; }

        /// <summary>
        /// 卡后积分
        /// </summary>
        public decimal CardAftPoint { get; set; }

        /// <summary>
        /// 卡找零金额
        /// </summary>
        public decimal CardChangeAmount { get; set; }

        /// <summary>
        /// 卡找零积分
        /// </summary>
        public decimal CardChangePoint { get; set; }

        /// <summary>
        /// 卡面编码
        /// </summary>
        public string CardFaceNo { get; set; }

        /// <summary>
        /// 卡前金额
        /// </summary>
        public decimal CardPreAmount { get; set; }

        /// <summary>
        /// 卡前积分
        /// </summary>
        public decimal CardPrePoint { get; set; }

        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal ChangeAmount { get; set; }

        /// <summary>
        /// 渠道编码
        /// </summary>
        public string ChannelNo { get; set; }

        /// <summary>
        /// 券编号
        /// </summary>
        public string CouponId { get; set; }

        /// <summary>
        /// 券最低消费
        /// </summary>
        public decimal CouponLeastCost { get; set; }

        /// <summary>
        /// 券名称
        /// </summary>
        public string CouponName { get; set; }

        /// <summary>
        /// 券编码
        /// </summary>
        public string CouponNo { get; set; }

        /// <summary>
        /// 面金额
        /// </summary>
        public decimal FaceAmount { get; set; }

        /// <summary>
        /// 收入标识
        /// </summary>
        public int IncomeFlag { get; set; }

        /// <summary>
        /// 会员手机编码
        /// </summary>
        public string MemberMobileNo { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 订单编码
        /// </summary>
        public int OrderNo { get; set; }

        /// <summary>
        /// 溢收金额
        /// </summary>
        public decimal OverAmount { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 支付渠道
        /// </summary>
        public string PayChannel { get; set; }

        /// <summary>
        /// 支付编码
        /// </summary>
        public string PayNo { get; set; }

        /// <summary>
        /// 支付时间
        /// </summary>
        public string PayTime { get; set; }

        /// <summary>
        /// 平台优惠
        /// </summary>
        public decimal PlatformDiscount { get; set; }

        /// <summary>
        /// 平台实收
        /// </summary>
        public string PlatformPaid { get; set; }

        /// <summary>
        /// 积分标识
        /// </summary>
        public int PointFlag { get; set; }

        /// <summary>
        /// 前支付编码
        /// </summary>
        public string PrePayNo { get; set; }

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
        /// 状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 状态说明
        /// </summary>
        public string StatusDesc { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Subscribe { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 使用确认
        /// </summary>
        public string UseConfirmed { get; set; }
    }
}
