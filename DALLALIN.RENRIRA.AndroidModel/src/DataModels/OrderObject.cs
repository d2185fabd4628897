using DALLALIN.RENRIRA.AndroidModel;
using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel.DataModels
{
    /// <summary>
    /// 销售订单（pos_order）
    /// </summary>
    [Table("pos_order")]
    public class OrderObject : BaseEntity
    {
        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 原交易号（退货时）
        /// </summary>
        public string OrgTradeNo { get; set; }

        /// <summary>
        /// 订单唯一编号
        /// </summary>
        public string ObjectId { get; set; }

        /// <summary>
        /// 订单序号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 服务端订单编号
        /// </summary>
        public string ServerId { get; set; }

        /// <summary>
        /// 订单状态（2退货/退款，4完成）
        /// </summary>
        public OrderStatus OrderStatus { get; set; }

        /// <summary>
        /// 订单来源
        /// </summary>
        public OrderSource OrderSource { get; set; }

        /// <summary>
        /// 支付状态
        /// </summary>
        public OrderPaymentStatus PaymentStatus { get; set; }

        /// <summary>
        /// 收银动作
        /// </summary>
        public CashierAction CashierAction { get; set; }

        /// <summary>
        /// 配送方式
        /// </summary>
        public PostWay PostWay { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 收银机号
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 收银员编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 收银员名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 导购员编码
        /// </summary>
        public string SalesCode { get; set; }

        /// <summary>
        /// 导购员名称
        /// </summary>
        public string SalesName { get; set; }

        /// <summary>
        /// 班次编号
        /// </summary>
        public string ShiftId { get; set; }

        /// <summary>
        /// 班次编码
        /// </summary>
        public string ShiftNo { get; set; }

        /// <summary>
        /// 班次名称
        /// </summary>
        public string ShiftName { get; set; }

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
        /// 是否会员：1是
        /// </summary>
        public int IsMember { get; set; }

        /// <summary>
        /// 是否付费会员：1是
        /// </summary>
        public int IsPlus { get; set; }

        /// <summary>
        /// 会员
        /// </summary>
        [Ignore]
        public Member Member { get; set; }

        /// <summary>
        /// 合计数量
        /// </summary>
        public decimal TotalQuantity { get; set; }

        /// <summary>
        /// 明细行数
        /// </summary>
        public int ItemCount { get; set; }

        /// <summary>
        /// 支付笔数
        /// </summary>
        public int PayCount { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// 优惠比例
        /// </summary>
        public decimal DiscountRate { get; set; }

        /// <summary>
        /// 付费会员优惠金额
        /// </summary>
        public decimal PlusDiscountAmount { get; set; }

        /// <summary>
        /// 抹零金额
        /// </summary>
        public decimal MalingAmount { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivableAmount { get; set; }

        /// <summary>
        /// 去掉券后的应收金额
        /// </summary>
        public decimal ReceivableRemoveCouponAmount { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 收款金额
        /// </summary>
        public decimal ReceivedAmount { get; set; }

        /// <summary>
        /// 实际支付金额
        /// </summary>
        public decimal RealPayAmount { get; set; }

        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal ChangeAmount { get; set; }

        /// <summary>
        /// 溢收金额
        /// </summary>
        public decimal OverAmount { get; set; }

        /// <summary>
        /// 存入零钱金额
        /// </summary>
        public decimal SmallChangeAmount { get; set; }

        /// <summary>
        /// 运费
        /// </summary>
        public decimal FreightAmount { get; set; }

        /// <summary>
        /// 已开票金额
        /// </summary>
        public decimal InvoicedAmount { get; set; }

        /// <summary>
        /// 消费前积分
        /// </summary>
        public decimal PrePoint { get; set; }

        /// <summary>
        /// 本次积分
        /// </summary>
        public decimal AddPoint { get; set; }

        /// <summary>
        /// 消费后积分
        /// </summary>
        public decimal AftPoint { get; set; }

        /// <summary>
        /// 退还积分
        /// </summary>
        public decimal RefundPoint { get; set; }

        /// <summary>
        /// 消费后余额
        /// </summary>
        public decimal AftAmount { get; set; }

        /// <summary>
        /// 退款原因
        /// </summary>
        public string RefundCause { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 桌号
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 桌名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        public string People { get; set; }

        /// <summary>
        /// 营业日期
        /// </summary>
        public string SaleDate { get; set; }

        /// <summary>
        /// 完成时间
        /// </summary>
        public string FinishDate { get; set; }

        /// <summary>
        /// 星期
        /// </summary>
        public string Weeker { get; set; }

        /// <summary>
        /// 天气
        /// </summary>
        public string Weather { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// MAC地址
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        /// 打印状态
        /// </summary>
        public string PrintStatus { get; set; }

        /// <summary>
        /// 打印次数
        /// </summary>
        public int PrintTimes { get; set; }

        /// <summary>
        /// 是否补打
        /// </summary>
        public bool RePrint { get; set; }

        /// <summary>
        /// 是否换货
        /// </summary>
        public bool ExchangeGoods { get; set; }

        /// <summary>
        /// 上传状态
        /// </summary>
        public int UploadStatus { get; set; }

        /// <summary>
        /// 上传结果编码
        /// </summary>
        public string UploadCode { get; set; }

        /// <summary>
        /// 上传结果
        /// </summary>
        public string UploadMessage { get; set; }

        /// <summary>
        /// 上传错误
        /// </summary>
        public int UploadErrors { get; set; }

        /// <summary>
        /// 上传时间
        /// </summary>
        public string UploadTime { get; set; }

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
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyUser { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("modifyDate")]
        public string ModifyDate { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        [Ignore]
        public List<OrderItem> Items { get; set; }

        /// <summary>
        /// 连续称重的明细
        /// </summary>
        [Ignore]
        public List<OrderItem> WeightContinueItems { get; set; }

        /// <summary>
        /// 支付
        /// </summary>
        [Ignore]
        public List<OrderPay> Pays { get; set; }

        /// <summary>
        /// 整单促销
        /// </summary>
        [Ignore]
        public List<PromotionOrder> Promotions { get; set; }

        /// <summary>
        /// 参与的促销
        /// </summary>
        [Ignore]
        public List<PromotionOrder> AttendPromotions { get; set; }

        /// <summary>
        /// 本单取消的整单促销方案（促销方案编号）
        /// </summary>
        [Ignore]
        public List<string> CancelPromotionIds { get; set; }

        /// <summary>
        /// 可用的电子券
        /// </summary>
        [Ignore]
        public List<ElecCoupon> CouponList { get; set; }
    }
}
