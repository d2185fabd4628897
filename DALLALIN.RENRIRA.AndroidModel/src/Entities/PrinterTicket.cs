using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 打印机的小票设置（pos_printer_ticket）
    /// </summary>
    [Table("pos_printer_ticket")]
    public class PrinterTicket : BaseEntity
    {
        /// <summary>
        /// 份数
        /// </summary>
        public int Copies { get; set; }

        /// <summary>
        /// 打印机明细
        /// </summary>
        [Ignore]
        public PrinterItem PrinterItem { get; set; }

        /// <summary>
        /// 打印单据
        /// </summary>
        public string PrintTicket { get; set; }

        /// <summary>
        /// 打印机编号
        /// </summary>
        public string PrinterId { get; set; }
    }
}
