using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 副屏广告图片（pos_advert_picture）
    /// </summary>
    [Table("pos_advert_picture")]
    public class AdvertPicture : BaseEntity
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderNo { get; set; }
    }
}
