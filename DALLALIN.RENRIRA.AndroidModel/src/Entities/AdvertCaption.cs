using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 副屏广告字幕（pos_advert_caption）
    /// </summary>
    [Table("pos_advert_caption")]
    public class AdvertCaption : BaseEntity
    {
        /// <summary>
        /// 字幕内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderNo { get; set; }
    }
}
