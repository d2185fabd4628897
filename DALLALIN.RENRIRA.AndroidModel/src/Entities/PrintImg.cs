using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 打印图片（pos_print_img）
    /// </summary>
    [Table("pos_print_img")]
    public class PrintImg : BaseEntity
    {
        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 存储地址
        /// </summary>
        public string StorageAddress { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get; set; }
    }
}
