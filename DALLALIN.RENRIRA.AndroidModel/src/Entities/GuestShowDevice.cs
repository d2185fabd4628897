using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 客显设备（pos_guest_show_device）
    /// </summary>
    [Table("pos_guest_show_device")]
    public class GuestShowDevice : BaseEntity
    {
    }
}
