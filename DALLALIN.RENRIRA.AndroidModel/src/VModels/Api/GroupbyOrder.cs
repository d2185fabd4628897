using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 团购订单
    /// </summary>
    public class GroupbyOrder : BaseEntity
    {
        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 订单状态（1待处理、2已发货、3已收货）
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivableAmount { get; set; }

        /// <summary>
        /// 合计数量
        /// </summary>
        public decimal TotalQuantity { get; set; }

        /// <summary>
        /// 明细数
        /// </summary>
        public int ItemCount { get; set; }

        /// <summary>
        /// 配送编码
        /// </summary>
        public string DeliveryCode { get; set; }

        /// <summary>
        /// 会员手机编码
        /// </summary>
        public string MemberMobileNo { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 收货地址
        /// </summary>
        public string ReceiptAddress { get; set; }

        /// <summary>
        /// 收货时间
        /// </summary>
        public string ReceiptTime { get; set; }

        /// <summary>
        /// 本次积分
        /// </summary>
        public decimal AddPoint { get; set; }

        /// <summary>
        /// 后积分
        /// </summary>
        public decimal AftPoint { get; set; }

        /// <summary>
        /// 支付
        /// </summary>
        public List<OrderPay> Pays { get; set; }

        /// <summary>
        /// 前积分
        /// </summary>
        public decimal PrePoint { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Telphone { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public List<OrderItem> Items { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string MemberNo { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 配送方式
        /// </summary>
        public PostWay PostWay { get; set; }

        /// <summary>
        /// 促销
        /// </summary>
        public List<PromotionOrder> Promotions { get; set; }
    }
}
