using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 本地配置（pos_config）
    /// </summary>
    [Table("pos_config")]
    public class Config : BaseEntity
    {
        /// <summary>
        /// 分组
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// 键
        /// </summary>
        public string Keys { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Values { get; set; }
    }
}
