using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 员工（pos_worker）
    /// </summary>
    [Table("pos_worker")]
    public class Worker : BaseEntity
    {
        /// <summary>
        /// 区域规则标识
        /// </summary>
        public int AreaRuleFlag { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 权限
        /// </summary>
        [Ignore]
        public List<string> Permission { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 登录日志编号
        /// </summary>
        public string LoginLogId { get; set; }
    }
}
