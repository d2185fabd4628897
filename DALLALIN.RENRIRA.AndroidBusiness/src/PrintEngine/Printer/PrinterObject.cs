using System;
using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 打印机：端口、纸宽、ESC/POS指令及打印选项，模板解析和输出都按它进行
    /// </summary>
    [Serializable]
    public class PrinterObject
    {
        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 品牌（机型）
        /// </summary>
        public string BrandName { get; set; }

        /// <summary>
        /// 输出端口类型
        /// </summary>
        public PortType PortType { get; set; }

        public DynamicLibrary DynamicLibrary { get; set; }

        /// <summary>
        /// 纸张宽度（毫米）
        /// </summary>
        public int PageWidth { get; set; }

        /// <summary>
        /// 打印机分辨率
        /// </summary>
        public int Dpi { get; set; } = 203;

        /// <summary>
        /// 旋转角度
        /// </summary>
        public int Rotation { get; set; }

        /// <summary>
        /// 连接参数：port 串口、baud 波特率、lpt 并口、drive 驱动（USB/蓝牙设备）、ip 网络地址、device 设备
        /// </summary>
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// ESC/POS指令
        /// </summary>
        public EscPosCommand EscPosCommand { get; set; } = new EscPosCommand();

        /// <summary>
        /// 打印前进纸行数
        /// </summary>
        public int FeedBackRow { get; set; }

        /// <summary>
        /// 头部空行数
        /// </summary>
        public int HeaderLines { get; set; }

        /// <summary>
        /// 尾部空行数
        /// </summary>
        public int FooterLines { get; set; }

        /// <summary>
        /// 打印条码（1：打印）
        /// </summary>
        public int PrintBarcodeFlag { get; set; }

        /// <summary>
        /// 条码、二维码以图片打印（1：图片）
        /// </summary>
        public int PrintBarcodeByImage { get; set; }

        /// <summary>
        /// 打印二维码（1：打印）
        /// </summary>
        public int PrintQrcodeFlag { get; set; }

        /// <summary>
        /// 打印后切纸
        /// </summary>
        public bool CutPager { get; set; }

        /// <summary>
        /// 打印后蜂鸣
        /// </summary>
        public bool Beep { get; set; }

        /// <summary>
        /// 打印前开钱箱
        /// </summary>
        public bool OpenCashbox { get; set; }
    }
}
