using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 收银模块（pos_module）
    /// </summary>
    [Table("pos_module")]
    public class Module : BaseEntity
    {
        /// <summary>
        /// 区域
        /// </summary>
        public string Area { get; set; }

        /// <summary>
        /// 模块编码（收银页按编码执行，快捷键按编码对应）
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderNo { get; set; }

        /// <summary>
        /// 是否显示在收银页的快捷栏（否则在“更多”中）
        /// </summary>
        public int ShowFlag { get; set; }
    }
}
