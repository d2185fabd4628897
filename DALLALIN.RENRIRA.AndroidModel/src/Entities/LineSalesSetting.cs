using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 销售设置（pos_line_sales_setting）
    /// </summary>
    [Table("pos_line_sales_setting")]
    public class LineSalesSetting : BaseEntity
    {
        /// <summary>
        /// 设置键
        /// </summary>
        public string SetKey { get; set; }

        /// <summary>
        /// 设置值
        /// </summary>
        public string SetValue { get; set; }
    }
}
