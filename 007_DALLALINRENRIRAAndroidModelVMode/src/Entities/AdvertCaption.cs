using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 副屏广告字幕（pos_advert_caption）
    /// </summary>
    [Table("pos_advert_caption")]
    public class AdvertCaption : BaseEntity
    {
    }
}
