using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 支付终端设备（pos_terminal_device）
    /// </summary>
    [Table("pos_terminal_device")]
    public class TerminalDevice : BaseEntity
    {
    }
}
