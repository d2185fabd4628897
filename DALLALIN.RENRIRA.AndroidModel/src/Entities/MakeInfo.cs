using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 做法（pos_make_info，查询时带出分类的类型、单选、颜色）
    /// </summary>
    [Table("pos_make_info")]
    public class MakeInfo : BaseEntity
    {
        /// <summary>
        /// 做法分类编号
        /// </summary>
        public string CategoryId { get; set; }

        /// <summary>
        /// 做法名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 加价
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int OrderNo { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }

        /// <summary>
        /// 分类类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 分类单选：1是
        /// </summary>
        public int IsRadio { get; set; }

        /// <summary>
        /// 分类颜色
        /// </summary>
        public string CategoryColor { get; set; }
    }
}
