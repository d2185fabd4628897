using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 条码秤的商品（pos_barcode_scale_item_product）
    /// </summary>
    [Table("pos_barcode_scale_item_product")]
    public class BarcodeScaleItemProduct : BaseEntity
    {
        /// <summary>
        /// 手工编码标识
        /// </summary>
        public int HandCodeFlag { get; set; }

        /// <summary>
        /// 折让数
        /// </summary>
        public int TransCount { get; set; }

        /// <summary>
        /// 条编码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 秤明细编号
        /// </summary>
        public string ScaleItemId { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 秤编码
        /// </summary>
        public string SteelyardCode { get; set; }

        /// <summary>
        /// 折让价格
        /// </summary>
        public decimal TransPrice { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 称重方式
        /// </summary>
        public int WeightWay { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 简名称
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// 有效天数
        /// </summary>
        public int ValidDays { get; set; }
    }
}
