using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 基础参数（pos_base_parameter，如改价、退货原因）
    /// </summary>
    [Table("pos_base_parameter")]
    public class BaseParameter : BaseEntity
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        public int Enabled { get; set; }

        /// <summary>
        /// 上级编号
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 订单编码
        /// </summary>
        public int OrderNo { get; set; }
    }
}
