using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 副屏广告图片（pos_advert_picture）
    /// </summary>
    [Table("pos_advert_picture")]
    public class AdvertPicture : BaseEntity
    {
    }
}
