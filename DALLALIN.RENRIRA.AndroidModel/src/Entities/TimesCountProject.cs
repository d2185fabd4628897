using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 计次项目（pos_times_count_project）
    /// </summary>
    [Table("pos_times_count_project")]
    public class TimesCountProject : BaseEntity
    {
        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        public int Enable { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 单次价格
        /// </summary>
        public decimal Price { get; set; }
    }
}
