/*
 * Sends parsed print content to a printer. PrintContent first converts the contents into byte
 * blocks with GetPrintContent. It then chooses a printer from PrinterFactory based on the port
 * type and awaits its Print call. Results come back as a success flag with a message, and
 * exceptions from printer lookup or output are logged and caught.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 打印输出：把解析好的打印内容转成打印数据（GBK编码），按打印机端口送到对应的打印机
    /// </summary>
    public static class PrinterUtils
    {
        /// <summary>
        /// ESC 2：恢复默认行距（位图数据把行距设为0）
        /// </summary>
        private static readonly byte[] DefaultLineSpacing = { 0x1B, 0x32 };

        /// <summary>
        /// 打印内容
        /// </summary>
        /// <param name="pobject">打印机</param>
        /// <param name="contents">打印内容</param>
        /// <returns>是否成功，失败原因</returns>
        public static async Task<Tuple<bool, string>> PrintContent(PrinterObject pobject, List<PrintContent> contents)
        {
            // Conversion runs before any printer is looked up, so an empty content list fails
            // straight away.
            var data = GetPrintContent(pobject, contents);
            if (!data.Item1)
            {
                return new Tuple<bool, string>(false, data.Item2);
            }
            // Only printer lookup and output sit inside the try. An exception from
            // GetPrintContent, such as invalid Base64, reaches the caller.
            try
            {
                IPrinter printer = GetPrinter(pobject);
                if (printer == null)
                {
                    return new Tuple<bool, string>(false, $"未找到打印机<{pobject.Name}>");
                }
                await printer.Print(data.Item3);
                return new Tuple<bool, string>(true, null);
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, $"打印机<{pobject.Name}>打印失败");
                return new Tuple<bool, string>(false, ex.Message);
            }
        }

        /// <summary>
        /// 打印内容转打印数据：文本按GBK编码，位图（Base64的ESC *点阵数据）解码后接在所在行之后
        /// </summary>
        /// <param name="pobject">打印机</param>
        /// <param name="contents">打印内容</param>
        /// <returns>是否成功，失败原因，打印数据</returns>
        public static Tuple<bool, string, List<byte[]>> GetPrintContent(PrinterObject pobject, List<PrintContent> contents)
        {
            if (contents == null || contents.Count == 0)
            {
                return new Tuple<bool, string, List<byte[]>>(false, "没有打印内容", null);
            }
            // Every text block is encoded as GBK.
            var encoding = Encoding.GetEncoding("GBK");
            var data = new List<byte[]>();
            foreach (var content in contents)
            {
                // Empty text adds no block, so an entry holding only a bitmap yields just its
                // image bytes.
                if (content.Content != null && content.Content.Length > 0)
                {
                    data.Add(encoding.GetBytes(content.Content.ToString()));
                }
                // An entry holding both text and a bitmap sends the text first, then the image,
                // then the spacing reset.
                if (!string.IsNullOrEmpty(content.BitmapFile))
                {
                    data.Add(Convert.FromBase64String(content.BitmapFile));
                    data.Add(DefaultLineSpacing);
                }
            }
            return new Tuple<bool, string, List<byte[]>>(true, null, data);
        }

        /// <summary>
        /// 按端口取打印机：网口取ip，USB、蓝牙取驱动（设备）名，串口取串口及波特率
        /// </summary>
        private static IPrinter GetPrinter(PrinterObject pobject)
        {
            switch (pobject.PortType)
            {
                case PortType.网口:
                    // A missing key passes null to the factory.
                    return PrinterFactory.GetNetPrinter(pobject.Data.GetValueOrDefault("ip"));
                case PortType.USB:
                    return PrinterFactory.GetUsbPrinter(pobject.Data.GetValueOrDefault("drive"));
                case PortType.串口:
                    // The baud value is converted with ToInt.
                    return PrinterFactory.GetSerialPrinter(pobject.Data.GetValueOrDefault("port"), pobject.Data.GetValueOrDefault("baud").ToInt());
                case PortType.蓝牙:
                    return PrinterFactory.GetBluetoothPrinter(pobject.Data.GetValueOrDefault("drive"));
                default:
                    // Port types with no case here return null, which PrintContent reports as
                    // printer not found.
                    return null;
            }
        }
    }
}
