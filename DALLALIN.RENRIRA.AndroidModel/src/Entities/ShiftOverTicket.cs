using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 交班单（pos_shift_over_ticket）
    /// </summary>
    [Table("pos_shift_over_ticket")]
    public class ShiftOverTicket : BaseEntity
    {
        /// <summary>
        /// 卡支付启用
        /// </summary>
        public bool CardPayEnable { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 日期班次
        /// </summary>
        public string DateShift { get; set; }

        /// <summary>
        /// 时间开始
        /// </summary>
        public string DatetimeBegin { get; set; }

        /// <summary>
        /// 时间班次
        /// </summary>
        public string DatetimeShift { get; set; }

        /// <summary>
        /// 设备IP
        /// </summary>
        public string DeviceIp { get; set; }

        /// <summary>
        /// 设备MAC地址
        /// </summary>
        public string DeviceMac { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 差额
        /// </summary>
        public decimal DiffMoney { get; set; }

        /// <summary>
        /// 上缴金额
        /// </summary>
        public decimal HandsMoney { get; set; }

        /// <summary>
        /// 行支付启用
        /// </summary>
        public bool LinePayEnable { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("modifyDate")]
        public string ModifyDate { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 订单优惠支付启用
        /// </summary>
        public bool OrderDiscountPayEnable { get; set; }

        /// <summary>
        /// 收银机编码
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 商品分类支付启用
        /// </summary>
        public bool ProductCategoryPayEnable { get; set; }

        /// <summary>
        /// 退款支付
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> RefundPays { get; set; }

        /// <summary>
        /// 重打印
        /// </summary>
        public bool RePrint { get; set; }

        /// <summary>
        /// 销售支付
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> SalePays { get; set; }

        /// <summary>
        /// 销售商品支付启用
        /// </summary>
        public bool SaleProductPayEnable { get; set; }

        /// <summary>
        /// 销售样式支付启用
        /// </summary>
        public bool SaleStylePayEnable { get; set; }

        /// <summary>
        /// 班次金额
        /// </summary>
        public decimal ShiftAmount { get; set; }

        /// <summary>
        /// 班次盲标识
        /// </summary>
        public int ShiftBlindFlag { get; set; }

        /// <summary>
        /// 零找零金额启用
        /// </summary>
        public bool SmallChangeAmountEnable { get; set; }

        /// <summary>
        /// 单据现金
        /// </summary>
        [Ignore]
        public ShiftOverTicketCash TicketCash { get; set; }

        /// <summary>
        /// 上传编码
        /// </summary>
        public string UploadCode { get; set; }

        /// <summary>
        /// 上传错误
        /// </summary>
        public int UploadErrors { get; set; }

        /// <summary>
        /// 上传消息
        /// </summary>
        public string UploadMessage { get; set; }

        /// <summary>
        /// 上传状态
        /// </summary>
        public int UploadStatus { get; set; }

        /// <summary>
        /// 上传时间
        /// </summary>
        public string UploadTime { get; set; }

        /// <summary>
        /// 工作编码
        /// </summary>
        public string WorkNo { get; set; }

        /// <summary>
        /// 接收员工编码
        /// </summary>
        public string AcceptWorkerNo { get; set; }

        /// <summary>
        /// 卡支付
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> CardPays { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 赠品卡支付
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> GiftCardPays { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyUser { get; set; }

        /// <summary>
        /// 支付
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> Pays { get; set; }

        /// <summary>
        /// 付费会员支付
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> PlusPays { get; set; }

        /// <summary>
        /// 收银机支付
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> POSPays { get; set; }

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
        /// 零找零金额
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> SmallChangeAmounts { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 外卖支付
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> TakeoutPays { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 时间充值支付
        /// </summary>
        [Ignore]
        public List<ShiftOverTicketPay> TimeRechargePays { get; set; }

        /// <summary>
        /// 结束处理时间
        /// </summary>
        public string EndDealTime { get; set; }

        /// <summary>
        /// 首处理时间
        /// </summary>
        public string FirstDealTime { get; set; }

        /// <summary>
        /// 备用金
        /// </summary>
        public decimal Imprest { get; set; }

        /// <summary>
        /// 服务端编号
        /// </summary>
        public string ServerId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 工作编号
        /// </summary>
        public string WorkId { get; set; }

        /// <summary>
        /// 工作名称
        /// </summary>
        public string WorkName { get; set; }

        /// <summary>
        /// 订单优惠支付
        /// </summary>
        [Ignore]
        public List<Dictionary<string, object>> OrderDiscountPays { get; set; }

        /// <summary>
        /// 商品分类支付
        /// </summary>
        [Ignore]
        public List<Dictionary<string, object>> ProductCategoryPays { get; set; }

        /// <summary>
        /// 销售商品支付
        /// </summary>
        [Ignore]
        public List<Dictionary<string, object>> SaleProductPays { get; set; }

        /// <summary>
        /// 销售样式支付
        /// </summary>
        [Ignore]
        public List<Dictionary<string, object>> SaleStylePays { get; set; }
    }
}
