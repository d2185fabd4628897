using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 打印机品牌（pos_printer_brand）
    /// </summary>
    [Table("pos_printer_brand")]
    public class PrinterBrand : BaseEntity
    {
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName { get; set; }

        /// <summary>
        /// DynamicLibrary
        /// </summary>
        public string DynamicLibrary { get; set; }
    }
}
