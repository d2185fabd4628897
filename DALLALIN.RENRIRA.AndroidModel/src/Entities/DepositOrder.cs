using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 寄存单（pos_deposit_order）
    /// </summary>
    [Table("pos_deposit_order")]
    public class DepositOrder : BaseEntity
    {
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("modifyDate")]
        public string ModifyDate { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyUser { get; set; }

        /// <summary>
        /// 订单Json
        /// </summary>
        public string OrderJson { get; set; }

        /// <summary>
        /// 订单编码
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 设置日期
        /// </summary>
        [Column("setDate")]
        public string SetDate { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }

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
        /// 员工名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        [Ignore]
        public List<DepositOrderItem> Items { get; set; }

        /// <summary>
        /// 卡面编码
        /// </summary>
        public string CardfaceNo { get; set; }

        /// <summary>
        /// 卡编码
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 取货编码
        /// </summary>
        public string PickNo { get; set; }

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
        /// 员工编号
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 员工编码
        /// </summary>
        public string WorkerNo { get; set; }
    }
}
