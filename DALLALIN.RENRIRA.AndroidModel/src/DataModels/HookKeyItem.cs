using DALLALIN.RENRIRA.AndroidModel;
using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel.DataModels
{
    /// <summary>
    /// 快捷键设置（pos_hook_key）
    /// </summary>
    [Table("pos_hook_key")]
    public class HookKeyItem : BaseEntity
    {
        /// <summary>
        /// 分组
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// 键编码
        /// </summary>
        public string KeyCode { get; set; }

        /// <summary>
        /// 模块
        /// </summary>
        public string Module { get; set; }
    }
}
