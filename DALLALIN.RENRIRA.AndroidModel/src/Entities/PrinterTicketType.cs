namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 打印机类型
    /// </summary>
    public class PrinterTicketType
    {
        /// <summary>
        /// 标签
        /// </summary>
        public string LABEL { get; set; } = "LABEL";
    }
}
