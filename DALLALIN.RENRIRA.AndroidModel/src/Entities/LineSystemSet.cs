using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员系统设置（pos_line_system_set）
    /// </summary>
    [Table("pos_line_system_set")]
    public class LineSystemSet : BaseEntity
    {
        /// <summary>
        /// 分组名称
        /// </summary>
        public string GroupName { get; set; }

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
