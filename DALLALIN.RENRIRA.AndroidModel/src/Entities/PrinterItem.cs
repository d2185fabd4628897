using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 打印机（pos_printer_item）
    /// </summary>
    [Table("pos_printer_item")]
    public class PrinterItem : BaseEntity
    {
        /// <summary>
        /// 波特率比例
        /// </summary>
        public decimal BaudRate { get; set; }

        /// <summary>
        /// 蜂鸣类型
        /// </summary>
        public string BeepType { get; set; }

        /// <summary>
        /// 切纸类型
        /// </summary>
        public string CutType { get; set; }

        /// <summary>
        /// 驱动名称
        /// </summary>
        public string DriverName { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// 端口或驱动
        /// </summary>
        public int PortOrDriver { get; set; }

        /// <summary>
        /// 流水端口
        /// </summary>
        public string SerialPort { get; set; }

        /// <summary>
        /// 延迟
        /// </summary>
        public int Delay { get; set; }

        /// <summary>
        /// AlignCenterCommand
        /// </summary>
        public string AlignCenterCommand { get; set; }

        /// <summary>
        /// AlignLeftCommand
        /// </summary>
        public string AlignLeftCommand { get; set; }

        /// <summary>
        /// AlignRightCommand
        /// </summary>
        public string AlignRightCommand { get; set; }

        /// <summary>
        /// BackLines
        /// </summary>
        public int BackLines { get; set; }

        /// <summary>
        /// BeepCommand
        /// </summary>
        public string BeepCommand { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName { get; set; }

        /// <summary>
        /// CashboxCommand
        /// </summary>
        public string CashboxCommand { get; set; }

        /// <summary>
        /// 切纸页指令
        /// </summary>
        public string CutPageCommand { get; set; }

        /// <summary>
        /// 倍高度指令
        /// </summary>
        public string DoubleHeightCommand { get; set; }

        /// <summary>
        /// 倍宽度指令
        /// </summary>
        public string DoubleWidthCommand { get; set; }

        /// <summary>
        /// 倍宽度高度指令
        /// </summary>
        public string DoubleWidthHeightCommand { get; set; }

        /// <summary>
        /// FeedBackCommand
        /// </summary>
        public string FeedBackCommand { get; set; }

        /// <summary>
        /// FooterLines
        /// </summary>
        public int FooterLines { get; set; }

        /// <summary>
        /// HeaderLines
        /// </summary>
        public int HeaderLines { get; set; }

        /// <summary>
        /// InitCommand
        /// </summary>
        public string InitCommand { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// NormalCommand
        /// </summary>
        public string NormalCommand { get; set; }

        /// <summary>
        /// 页宽度
        /// </summary>
        public int PageWidth { get; set; }

        /// <summary>
        /// 并口端口
        /// </summary>
        public string ParallelPort { get; set; }

        /// <summary>
        /// 打印BarcodeBy图片
        /// </summary>
        public int PrintBarcodeByImage { get; set; }

        /// <summary>
        /// 打印条码标识
        /// </summary>
        public int PrintBarcodeFlag { get; set; }

        /// <summary>
        /// 打印二维码标识
        /// </summary>
        public int PrintQrcodeFlag { get; set; }

        /// <summary>
        /// 旋转
        /// </summary>
        public string Rotation { get; set; }

        /// <summary>
        /// DynamicLibrary
        /// </summary>
        public string DynamicLibrary { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public string Port { get; set; }
    }
}
