using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 外卖（微店）订单
    /// </summary>
    public class TakeoutOrder : BaseEntity
    {
        /// <summary>
        /// 配送编码
        /// </summary>
        public string DeliveryCode { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberId { get; set; }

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
        /// 后金额
        /// </summary>
        public decimal AftAmount { get; set; }

        /// <summary>
        /// 后积分
        /// </summary>
        public decimal AftPoint { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal ChangeAmount { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// 完成日期
        /// </summary>
        public string FinishDate { get; set; }

        /// <summary>
        /// 运费金额
        /// </summary>
        public decimal FreightAmount { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// 是否会员
        /// </summary>
        public int IsMember { get; set; }

        /// <summary>
        /// 是否付费会员
        /// </summary>
        public int IsPlus { get; set; }

        /// <summary>
        /// MAC地址地址
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        /// 抹零金额
        /// </summary>
        public decimal MalingAmount { get; set; }

        /// <summary>
        /// 会员
        /// </summary>
        public Member Member { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public string ModifyDate { get; set; }

        /// <summary>
        /// 订单编码
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        public TakeoutOrderStatus OrderStatus { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 支付
        /// </summary>
        public List<OrderPay> Pays { get; set; }

        /// <summary>
        /// 收银机编码
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 前积分
        /// </summary>
        public decimal PrePoint { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivableAmount { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 销售日期
        /// </summary>
        public string SaleDate { get; set; }

        /// <summary>
        /// 销售编码
        /// </summary>
        public string SalesCode { get; set; }

        /// <summary>
        /// 桌名称
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Telphone { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 合计数量
        /// </summary>
        public decimal TotalQuantity { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 天气
        /// </summary>
        public string Weather { get; set; }

        /// <summary>
        /// 星期
        /// </summary>
        public string Weeker { get; set; }

        /// <summary>
        /// 员工名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 员工编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 参与的促销
        /// </summary>
        public List<PromotionOrder> AttendPromotions { get; set; }

        /// <summary>
        /// 卡面编码
        /// </summary>
        public string CardFaceNo { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 配送日期
        /// </summary>
        public string DeliveryDate { get; set; }

        /// <summary>
        /// 配送结束时间
        /// </summary>
        public string DeliveryEndTime { get; set; }

        /// <summary>
        /// 配送开始时间
        /// </summary>
        public string DeliveryStartTime { get; set; }

        /// <summary>
        /// 优惠比例
        /// </summary>
        public decimal DiscountRate { get; set; }

        /// <summary>
        /// 扩展1
        /// </summary>
        public string Ext1 { get; set; }

        /// <summary>
        /// 扩展2
        /// </summary>
        public string Ext2 { get; set; }

        /// <summary>
        /// 扩展3
        /// </summary>
        public string Ext3 { get; set; }

        /// <summary>
        /// 已开票金额
        /// </summary>
        public decimal InvoicedAmount { get; set; }

        /// <summary>
        /// 明细数
        /// </summary>
        public int ItemCount { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public List<OrderItem> Items { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string MemberNo { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyUser { get; set; }

        /// <summary>
        /// 订单来源
        /// </summary>
        public OrderSource OrderSource { get; set; }

        /// <summary>
        /// 原交易编码
        /// </summary>
        public string OrgTradeNo { get; set; }

        /// <summary>
        /// 溢收金额
        /// </summary>
        public decimal OverAmount { get; set; }

        /// <summary>
        /// 支付数
        /// </summary>
        public int PayCount { get; set; }

        /// <summary>
        /// 支付日期
        /// </summary>
        public string PayDate { get; set; }

        /// <summary>
        /// 支付状态
        /// </summary>
        public OrderPaymentStatus PaymentStatus { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        public string People { get; set; }

        /// <summary>
        /// 配送方式
        /// </summary>
        public PostWay PostWay { get; set; }

        /// <summary>
        /// 打印状态
        /// </summary>
        public string PrintStatus { get; set; }

        /// <summary>
        /// 打印次数
        /// </summary>
        public int PrintTimes { get; set; }

        /// <summary>
        /// 促销
        /// </summary>
        public List<PromotionOrder> Promotions { get; set; }

        /// <summary>
        /// 已收金额
        /// </summary>
        public decimal ReceivedAmount { get; set; }

        /// <summary>
        /// 退款原因
        /// </summary>
        public string RefundCause { get; set; }

        /// <summary>
        /// 退款积分
        /// </summary>
        public decimal RefundPoint { get; set; }

        /// <summary>
        /// 销售名称
        /// </summary>
        public string SalesName { get; set; }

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
        /// 桌编码
        /// </summary>
        public string TableNo { get; set; }
    }
}
