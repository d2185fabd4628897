using System.Collections;
using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.TicketSetting
{
    /// <summary>
    /// 价签打印：价签打印机设置、模板标记与数据键的对照以及选中待打印的商品
    /// </summary>
    public class TicketForPricePrintItem
    {
        /// <summary>
        /// 模板中的标记（#...#）与商品数据键不同时的对照
        /// </summary>
        public static Hashtable AllParamTable { get; } = new Hashtable();

        /// <summary>
        /// 选中待打印价签的商品
        /// </summary>
        public static List<ProductExt> SelectedProductCache { get; } = new List<ProductExt>();

        /// <summary>
        /// 价签打印机（配置price_label_printer）：条码类型及打印设置
        /// </summary>
        public class PriceTicketPrinterObject : PrinterObject
        {
            /// <summary>
            /// 默认条码类型（ZXing的BarcodeFormat名称）
            /// </summary>
            public string BarcodeFormat { get; set; }

            /// <summary>
            /// 8位条码的条码类型
            /// </summary>
            public string BarcodeFormat8 { get; set; }

            /// <summary>
            /// 13位条码的条码类型
            /// </summary>
            public string BarcodeFormat13 { get; set; }

            /// <summary>
            /// 标签旋转角度
            /// </summary>
            public int Bqxz { get; set; }

            /// <summary>
            /// 打印设置（如weight_jin_price、weight_jin_price_unit）
            /// </summary>
            public Dictionary<string, string> ConfigData { get; set; } = new Dictionary<string, string>();
        }
    }
}
