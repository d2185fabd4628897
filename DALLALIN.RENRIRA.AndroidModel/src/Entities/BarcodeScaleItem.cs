using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 条码秤（pos_barcode_scale_item）
    /// </summary>
    [Table("pos_barcode_scale_item")]
    public class BarcodeScaleItem : BaseEntity
    {
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// 最后同步日期
        /// </summary>
        public string LastSyncDate { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public BarcodeScaleStatus Status { get; set; }

        /// <summary>
        /// 启用热销键
        /// </summary>
        public string EnableHotKey { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public string Port { get; set; }
    }
}
