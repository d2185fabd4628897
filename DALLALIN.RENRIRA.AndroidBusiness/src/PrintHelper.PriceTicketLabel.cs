/*
 * Turns a label template plus one Hashtable per product into TSC label-printer command text,
 * laying several labels side by side on one printed row. GetPrintPriceTicketLabelJobData fills
 * each record into a private copy of the template's placeholders, then positions text and barcodes
 * by column. It uses GetPrintStringLength, GetStringSplit and GetCompleteStringLength to wrap or
 * cut long text, and Convert2TscBarcode to name barcode types. PrintOrderItemPackageLabel loops
 * over the printers configured for a ticket and their copies, converting each printer once with
 * ConvertPrinterObject and raising the item's label count before every print.
 */
using Newtonsoft.Json.Linq;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.TicketSetting;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ZXing;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 打印帮助类
    /// </summary>
    public static partial class PrintHelper
    {
        /// <summary>
        /// Returns one (printer, commands) tuple per printed row of labels; each tuple holds a
        /// single PrintContent with the shared header, that row's commands and the PRINT/EOP
        /// footer. If anything throws, the error is logged and the rows already built are still
        /// returned.
        /// </summary>
        private static List<Tuple<TicketForPricePrintItem.PriceTicketPrinterObject, List<PrintContent>>> GetPrintPriceTicketLabelJobData(TicketForPricePrintItem.PriceTicketPrinterObject printer, PrintLabelTemplate template, List<Hashtable> dataList)
        {
            var printJobDatas = new List<Tuple<TicketForPricePrintItem.PriceTicketPrinterObject, List<PrintContent>>>();
            try
            {
                // LabelRowLength becomes the vertical GAP between label rows, and
                // LabelColumnLength is the horizontal gap between side-by-side labels.
                decimal nRowPitch = template.Control.LabelRowLength;//垂直空隙
                decimal nColPitch = template.Control.LabelColumnLength;//水平空隙
                decimal paperWidth = template.Control.BqWidth;//标签的宽度
                decimal paperHeight = template.Control.BqHeight;//标签的高度
                int barcodeheight = (int)template.Control.BarcodeHeight;//条码高度
                int pageColNum = template.Control.LabelColumnNum;//每行打印的列数
                bool isborder = template.Control.PrintBorder;//是不是印个边框
                BarcodeFormat barcodeFormatVal = BarcodeFormat.CODE_128;//条码类型
                // On a failed parse TryParse overwrites the CODE_128 initializer with the enum
                // default, so the fallback then comes from Convert2TscBarcode, which maps any
                // unlisted format to "128".
                Enum.TryParse(printer.BarcodeFormat, out barcodeFormatVal);
                string tscBarcodeFormat = Convert2TscBarcode(barcodeFormatVal);
                BarcodeFormat barcodeFormatVal8 = BarcodeFormat.CODE_128;//条码类型
                Enum.TryParse(printer.BarcodeFormat8, out barcodeFormatVal8);
                string tscBarcodeFormat8 = Convert2TscBarcode(barcodeFormatVal8);
                BarcodeFormat barcodeFormatVal13 = BarcodeFormat.CODE_128;//条码类型
                Enum.TryParse(printer.BarcodeFormat13, out barcodeFormatVal13);
                string tscBarcodeFormat13 = Convert2TscBarcode(barcodeFormatVal13);
                int leftPadding = template.Control.LeftPadding;   //左间距
                int topPadding = template.Control.TopPadding;     //上间距

                int barcodeLineWidth = (int)template.Control.BarcodeLineWidth;//条码线宽
                int dpi = printer.Dpi;//打印机物理特性
                int bqxzVal = printer.Bqxz;         //旋转角度
                StringBuilder tscSb = new StringBuilder();
                // This header (CLS, SIZE, GAP, DIRECTION, optional BOX) is built once and reused
                // unchanged at the start of every job.
                tscSb.AppendLine("CLS");
                // The media width covers every column plus the gaps between them; for example, 40
                // mm labels in 3 columns with a 2 mm gap give 40*3 + 2*2 = 124 mm.
                tscSb.AppendLine("SIZE " + (paperWidth * pageColNum + nColPitch * (pageColNum - 1)) + " mm," + paperHeight + " mm");
                tscSb.AppendLine("GAP " + nRowPitch + " mm," + 0 + " mm");
                tscSb.AppendLine("DIRECTION 1,0");
                // The box starts at dot 0,0 and spans a single label's width and height, less the
                // 4-dot line thickness so the frame stays inside the label.
                if (isborder)
                {
                    var thick = 4;
                    var borderHeightInPoint = DpiUtils.MillimetersToDots(dpi, Convert.ToDouble(paperWidth)) - thick;
                    var borderWidthInPoint = DpiUtils.MillimetersToDots(dpi, Convert.ToDouble(paperHeight)) - thick;
                    tscSb.AppendLine(String.Format("BOX 0, 0,{0},{1},{2},{3}", borderHeightInPoint, borderWidthInPoint, thick, 0));
                }

                string fonttype = "\"" + "TSS24.BF2" + "\"";//设置字体类型
                // Despite its name this is the 1-based column position of the current record
                // within the row, running from 1 to pageColNum.
                int rowNumber = 1;//打印的列数
                StringBuilder builder = new StringBuilder();
                StringBuilder stringBuilderEnd = new StringBuilder();
                // Every job ends with one print of the buffer followed by end-of-program.
                stringBuilderEnd.AppendLine("PRINT 1");
                stringBuilderEnd.AppendLine("EOP");
                foreach (Hashtable dict in dataList)
                {
                    // A deep copy per record keeps the placeholder replacements below from
                    // altering the template that later records start from.
                    List<PrinterContent> copycontentList = ObjectCopyUtil.DeepCloneByEmit(template.ContentList);
                    //将boxContentList 字段值替换掉
                    foreach (PrinterContent content in copycontentList)
                    {
                        // The pattern is greedy, so "#A# x #B#" on one line is a single match
                        // spanning the whole text. That whole span is then the lookup key, and it
                        // is removed when no key matches.
                        MatchCollection Hassprint = Regex.Matches(content.Text, "#(.*)#");
                        for (int i = 0; i < Hassprint.Count; i++)
                        {
                            var s = Hassprint[i].ToString();
                            var regex = Hassprint[i].ToString();
                            // AllParamTable translates a template placeholder into the key used in
                            // the record; without an entry the placeholder itself is the key.
                            if (TicketForPricePrintItem.AllParamTable.ContainsKey(regex))
                            {
                                regex = TicketForPricePrintItem.AllParamTable[regex].ToString();
                            }
                            // A missing key or a null value erases the placeholder instead of
                            // leaving it printed.
                            if (dict.ContainsKey(regex) && dict[regex] != null)
                                content.Text = content.Text.Replace(s, dict[regex].ToString());
                            else
                            {
                                content.Text = content.Text.Replace(s, "");
                            }
                        }
                    }

                    foreach (PrinterContent printTemp in copycontentList)
                    {
                        // FontSize picks TSC x/y multipliers: 2 doubles the width only, 3 the
                        // height only, 4 both, 5 triples both; any other value prints at 1x1.
                        int fontWeight = 1, fontHeight = 1;//设置放大倍数
                        switch (printTemp.FontSize)
                        {
                            case 2:
                                fontWeight = 2;
                                break;
                            case 3:
                                fontHeight = 2;
                                break;
                            case 4:
                                fontWeight = 2;
                                fontHeight = 2;
                                break;
                            case 5:
                                fontWeight = 3;
                                fontHeight = 3;
                                break;
                        }

                        // The x position is item X + (column-1)*label width + (column-1)*gap +
                        // left padding, each converted to dots. For column 3 with X=5, 40 mm
                        // labels, a 2 mm gap and 1 mm padding that is 5+80+4+1 = 90 mm.
                        var tempWidth = DpiUtils.MillimetersToDots(dpi, Convert.ToDouble((nColPitch) * (rowNumber - 1)));//水平空隙
                        var fixNewColumnPosition = DpiUtils.MillimetersToDots(dpi, Convert.ToDouble(printTemp.X)) + DpiUtils.MillimetersToDots(dpi, Convert.ToDouble((rowNumber - 1) * paperWidth)) + tempWidth + DpiUtils.MillimetersToDots(dpi, leftPadding);
                        // Only the template Y and top padding set the y position, so all columns
                        // of a row share the same vertical layout.
                        var fixNewRowPosition = DpiUtils.MillimetersToDots(dpi, Convert.ToDouble(printTemp.Y)) + DpiUtils.MillimetersToDots(dpi, topPadding);
                        // The three barcode branches differ only in the record key they read. A
                        // missing key gives null from the Hashtable, Convert.ToString turns that
                        // into an empty string, and the barcode is then skipped.
                        if (printTemp.Name == "条码(一维码)")
                        {
                            //打印条码
                            var strBarcode = Convert.ToString(dict["#BarCode#"]);
                            var barcodeType = tscBarcodeFormat;
                            if (!string.IsNullOrEmpty(strBarcode))
                            {
                                // Codes of exactly 8 or 13 characters use the printer's dedicated
                                // 8- and 13-digit formats; every other length uses the general
                                // format.
                                switch (strBarcode.Length)
                                {
                                    case 8:
                                        barcodeType = tscBarcodeFormat8;
                                        break;
                                    case 13:
                                        barcodeType = tscBarcodeFormat13;
                                        break;
                                    default:
                                        barcodeType = tscBarcodeFormat;
                                        break;
                                }
                                // Item rotation plus printer rotation, wrapped at 360; for example
                                // 270 + 180 = 450 gives 90.
                                int rotation = StringExtend.ToInt(printTemp.Rotation);
                                rotation += bqxzVal;
                                rotation = rotation % 360;
                                // TSC BARCODE fields in order: x, y, type, height in dots,
                                // human-readable flag 1, rotation, narrow bar width, wide bar
                                // width 4, then the data.
                                builder.Append(string.Format("BARCODE {0},{1},\"{2}\",{3},{4},{5},{6},{7},\"{8}\"", fixNewColumnPosition, fixNewRowPosition, barcodeType, barcodeheight, 1, rotation, barcodeLineWidth, 4, strBarcode));
                                builder.Append("\n");
                            }
                        }
                        else if (printTemp.Name == "自编码(一维码)")
                        {
                            //打印自编码条码
                            var strSelfCode = Convert.ToString(dict["#SubNo#"]);
                            var barcodeType = tscBarcodeFormat;
                            if (!string.IsNullOrEmpty(strSelfCode))
                            {
                                switch (strSelfCode.Length)
                                {
                                    case 8:
                                        barcodeType = tscBarcodeFormat8;
                                        break;
                                    case 13:
                                        barcodeType = tscBarcodeFormat13;
                                        break;
                                    default:
                                        barcodeType = tscBarcodeFormat;
                                        break;
                                }
                                int rotation = StringExtend.ToInt(printTemp.Rotation);
                                rotation += bqxzVal;
                                rotation = rotation % 360;
                                // This emits the same BARCODE field layout as the main barcode
                                // branch, built by concatenation.
                                builder.Append("BARCODE ").Append(fixNewColumnPosition + ",").Append(fixNewRowPosition + ",\"" + barcodeType + "\"," + barcodeheight + ",1," + rotation + "," + barcodeLineWidth + ",4").Append(",\"" + strSelfCode + "\"");
                                builder.Append("\n");
                            }
                        }
                        else if (printTemp.Name == "规格码(一维码)")
                        {
                            //打印规格编码
                            var strSelfNumCode = Convert.ToString(dict["#SpecCode#"]);
                            var barcodeType = tscBarcodeFormat;
                            if (!string.IsNullOrEmpty(strSelfNumCode))
                            {
                                switch (strSelfNumCode.Length)
                                {
                                    case 8:
                                        barcodeType = tscBarcodeFormat8;
                                        break;
                                    case 13:
                                        barcodeType = tscBarcodeFormat13;
                                        break;
                                    default:
                                        barcodeType = tscBarcodeFormat;
                                        break;
                                }
                                int rotation = StringExtend.ToInt(printTemp.Rotation);
                                rotation += bqxzVal;
                                rotation = rotation % 360;
                                builder.Append("BARCODE ").Append((fixNewColumnPosition) + ",").Append(fixNewRowPosition + ",\"" + barcodeType + "\"," + barcodeheight + ",1," + rotation + "," + barcodeLineWidth + ",4").Append(",\"" + strSelfNumCode + "\"");
                                builder.Append("\n");
                            }
                        }
                        else if (NeedNewLinePrintItemNames.Contains(printTemp.Name) && template.Control.ProductNameNewLine)
                        {
                            // With more than one column the usable width is divided by columns
                            // minus one; a single column uses the full width. The character
                            // capacity from GetStrNumOneRow is then reduced by one.
                            var realPageColNum = pageColNum > 1 ? pageColNum - 1 : pageColNum;
                            var allWidthRow = DpiUtils.GetStrNumOneRow(dpi, (Convert.ToDouble(paperWidth) - leftPadding) / realPageColNum) - 1;
                            if (GetPrintStringLength(printTemp.Text) > allWidthRow)
                            {
                                // Each segment from GetStringSplit fits allWidthRow in the
                                // 2-units-per-wide-character measure used by GetPrintStringLength.
                                var switchList = GetStringSplit(printTemp.Text, allWidthRow);
                                var startRow = 0;
                                var newRowHeight = 27 * fontHeight;
                                for (int i = 0; i < switchList.Count; i++)
                                {
                                    // Wrapped lines are written with rotation 0, while the
                                    // unwrapped form below uses the printer rotation.
                                    builder
                                        .Append("TEXT ").Append(fixNewColumnPosition + ",")
                                        .Append(fixNewRowPosition + newRowHeight * startRow + ",").Append(fonttype).Append("," + 0 + ",")
                                        .Append(fontWeight + ",").Append(fontHeight + ",");
                                    builder.AppendLine("\"" + switchList[i] + "\"");
                                    startRow++;
                                }
                            }
                            else
                            {
                                builder
                                    .Append("TEXT ").Append(fixNewColumnPosition + ",")
                                    .Append(fixNewRowPosition + ",").Append(fonttype).Append("," + bqxzVal + "," + fontWeight + "," + fontHeight + ",");
                                builder.AppendLine("\"" + printTemp.Text + "\"");
                            }
                        }
                        else if (NeedSplitPrintItemNames.Contains(printTemp.Name))
                        {
                            // Unlike the wrapping branch, the width here is the full label width
                            // minus left padding, with no division by column count.
                            var allWidthRow = DpiUtils.GetStrNumOneRow(dpi, Convert.ToDouble(paperWidth - leftPadding)) - 1;
                            if (GetPrintStringLength(printTemp.Text) > allWidthRow)
                            {
                                var switchList = GetStringSplit(printTemp.Text, allWidthRow);
                                var startRow = 0;
                                var newRowHeight = 27 * fontHeight;
                                // With startRow fixed at 0, this single line prints at the item's
                                // own y position.
                                var pecifications = switchList[0];
                                builder
                                    .Append("TEXT ").Append(fixNewColumnPosition + ",")
                                    .Append(fixNewRowPosition + newRowHeight * startRow + ",").Append(fonttype).Append("," + 0 + ",")
                                    .Append(fontWeight + ",").Append(fontHeight + ",");
                                builder.AppendLine("\"" + pecifications + "\"");
                            }
                            else
                            {
                                builder
                                    .Append("TEXT ").Append(fixNewColumnPosition + ",")
                                    .Append(fixNewRowPosition + ",").Append(fonttype).Append("," + bqxzVal + "," + fontWeight + "," + fontHeight + ",");
                                builder.AppendLine("\"" + printTemp.Text + "\"");
                            }
                        }
                        else
                        {
                            // Any other item prints as one TEXT line rotated by the printer
                            // rotation only; the item's own Rotation is not applied to text.
                            builder
                                .Append("TEXT ").Append(fixNewColumnPosition + ",")
                                .Append(fixNewRowPosition + ",").Append(fonttype).Append("," + bqxzVal + "," + fontWeight + "," + fontHeight + ",");
                            builder.Append("\"" + printTemp.Text + "\"");
                            builder.Append("\n");
                        }
                    }

                    // A job is flushed when the row is full or when the current record is the last
                    // one in the list, compared by reference, so a trailing partial row still
                    // prints.
                    if (rowNumber == pageColNum || dict == dataList[dataList.Count - 1])
                    {
                        //添加到打印作业中
                        StringBuilder edittextToString = new StringBuilder();
                        edittextToString.Append(tscSb);
                        edittextToString.Append(builder);
                        edittextToString.Append(stringBuilderEnd);
                        var contentList = new List<PrintContent>();
                        contentList.Add(new PrintContent() { Content = edittextToString, Format = RowFormat.None });
                        printJobDatas.Add(new Tuple<TicketForPricePrintItem.PriceTicketPrinterObject, List<PrintContent>>(printer, contentList));
                        // Clearing the body lets the next row start empty while the header and
                        // footer builders are reused as they are.
                        builder.Clear();
                        rowNumber = 1;//重新开始记数

                    }
                    else
                    {
                        rowNumber++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logging happens here; callers receive whatever jobs were completed before
                // the failure.
                LogUtil.Error(ex, "指令打印异常");
            }

            return printJobDatas;
        }

        /// <summary>
        /// 获取字符串的长度 汉字占两个字符 数字字母占一个字符
        /// </summary>
        /// <param name="str">字符串</param>
        private static int GetPrintStringLength(string str)
        {
            // Characters from U+0391 to U+FFE5 (Greek, CJK and full-width forms) count as 2 and
            // all others as 1; for example "AB价格" measures 1+1+2+2 = 6, and null measures 0.
            int length = 0;
            str = str ?? "";
            var regString = "^[\\u0391-\\uFFE5]+$";
            for (int i = 0; i < str.Length; i++)
            {
                if (Regex.IsMatch(str[i].ToString(), regString))
                {
                    length += 2;
                    continue;
                }
                length++;
            }
            return length;
        }
        /// <summary>
        /// 按最大打印长度拆分字符串 汉字占两个字符 数字字母占一个字符
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="maxLength">每行最大长度</param>
        private static List<string> GetStringSplit(string str, int maxLength)
        {
            // Cuts the string into consecutive segments whose widths, measured as in
            // GetPrintStringLength, reach at most maxLength. For example "ABC价格D" with maxLength 4
            // gives "ABC" (价 would make 5), then "价格" (exactly 4), then "D".
            var result = new List<string>();
            int offset = 0;
            while (true)
            {
                var tempRow = GetCompleteStringLength(str, offset, maxLength);
                // GetCompleteStringLength returns a character count, not a width, so it can be
                // passed straight to Substring.
                result.Add(str.Substring(offset, tempRow));
                // The loop stops once the segments reach the end of the string; an empty input
                // yields a single empty segment.
                if (offset + tempRow >= str.Length)
                    break;
                offset = offset + tempRow;
            }
            return result;
        }
        /// <summary>
        /// Returns how many characters, starting at start, fit within length width units.
        /// </summary>
        private static int GetCompleteStringLength(string str, int start, int length)
        {
            int celllength = 0;
            str = str ?? "";
            // A start equal to the string length leaves an empty remainder, so the result is 0.
            if (str.Length >= start)
                str = str.Substring(start);
            var regString = "^[\\u0391-\\uFFE5]+$";
            // With length 0 or less the loop never runs, and the whole remainder is returned as
            // one segment.
            for (int i = 0; i < str.Length && celllength < length; i++)
            {
                if (Regex.IsMatch(str[i].ToString(), regString))
                {
                    // A 2-unit character that would overrun the limit ends the segment before it,
                    // unless it is the first character, which then forms the segment alone.
                    if (celllength + 2 > length)
                        return Math.Max(i, 1);
                    celllength = celllength + 2;
                }
                else
                {
                    celllength++;
                }
                // The segment is cut exactly at the limit; i + 1 converts the index into a
                // character count.
                if (celllength == length)
                    return i + 1;
            }
            // Reaching here means the rest of the string fits, so its full length is returned.
            return str.Length;
        }

        /// <summary>
        /// 条码类型转TSC指令条码类型
        /// </summary>
        /// <param name="barcodeFormatVal">条码类型</param>
        /// <returns></returns>
        private static string Convert2TscBarcode(BarcodeFormat barcodeFormatVal)
        {
            // "128" is both the CODE_128 mapping and the fallback for every format not listed,
            // such as two-dimensional codes.
            string tmpTscBarcodeFormat = "128";
            switch (barcodeFormatVal)
            {
                case BarcodeFormat.CODE_128:
                    tmpTscBarcodeFormat = "128";
                    break;
                case BarcodeFormat.CODE_39:
                    tmpTscBarcodeFormat = "39";
                    break;
                case BarcodeFormat.CODABAR:
                    tmpTscBarcodeFormat = "CODA";
                    break;
                case BarcodeFormat.CODE_93:
                    tmpTscBarcodeFormat = "93";
                    break;
                case BarcodeFormat.EAN_13:
                    tmpTscBarcodeFormat = "EAN13";
                    break;
                case BarcodeFormat.EAN_8:
                    tmpTscBarcodeFormat = "EAN8";
                    break;
                case BarcodeFormat.UPC_A:
                    tmpTscBarcodeFormat = "UPCA";
                    break;
                case BarcodeFormat.UPC_E:
                    tmpTscBarcodeFormat = "UPCE";
                    break;
                default:
                    break;
            }
            return tmpTscBarcodeFormat;
        }

        /// <summary>
        /// 打印商品包装标签
        /// </summary>
        /// <param name="ticket">打印票据</param>
        /// <param name="item">订单商品</param>
        /// <returns></returns>
        public static async Task PrintOrderItemPackageLabel(PrintTicketEnum ticket, OrderItem item)
        {
            try
            {
                // The printers configured for this ticket type are returned as a list; a null or
                // empty list is caught by the property pattern below and logged.
                List<PrinterTicket> printerTicket = GetPrinterTicket(ticket);
                if (printerTicket is { Count: > 0 })
                {
                    foreach (PrinterTicket printerTickets in printerTicket)
                    {
                        // A printer set to zero copies is skipped with a warning, and the
                        // remaining printers are still processed.
                        if (printerTickets.Copies == 0)
                        {
                            LogUtil.Warn($"打印包装标签打印份数设置为<{0}>，忽略本次打印");
                            continue;
                        }

                        // The printer is converted once and reused for all its copies; because the
                        // conversion happens inside the try, an unparseable port or library name
                        // aborts every printer after this one.
                        PrinterObject printerObject = ConvertPrinterObject(printerTickets, false);
                        for (int i = 0; i < printerTickets.Copies; i++)
                        {
                            if (item.WeightFlag == 1)
                            {
                                // The count is raised before the label variables are built, so
                                // each copy carries the next number. For example, starting at 0
                                // with two printers of two copies each, the labels get 1, 2, 3 and
                                // 4, and the item keeps the final count.
                                item.LabelQty += 1;
                                Dictionary<string, string> bqVariable = BuilderOrderItemLabelVariable(item);
                                // Copies are awaited one after another, so they go out in order;
                                // an exception from any print ends the whole loop through the
                                // outer catch.
                                await PrintLabel(ticket, printerObject, bqVariable, item.TradeNo);
                            }
                            else
                            {
                                item.LabelQty += 1;
                                Dictionary<string, string> bqVariable = BuilderOrderItemLabelVariable(item);
                                await PrintLabel(ticket, printerObject, bqVariable, item.TradeNo);
                            }
                        }
                    }
                }
                else
                {
                    LogUtil.Warn("包装标签打印机没有配置，忽略本次打印");
                }
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "打印包装标签发生异常");
            }
        }
        /// <summary>
        /// 用于机型转换
        /// </summary>
        /// <param name="printer"></param>
        /// <param name="openCashbox"></param>
        /// <returns></returns>
        public static PrinterObject ConvertPrinterObject(PrinterItem printer, bool openCashbox = false)
        {
            // Copies a stored printer configuration into the runtime PrinterObject used by the
            // print engine.
            PrinterObject printerObject = new PrinterObject()
            {
                Id = printer.Id,
                Name = printer.Name,
                BrandName = printer.BrandName
            };

            //构建输出端口类型
            if (printer.PortOrDriver == 0 || printer.PortOrDriver == 2)
            {
                printerObject.PortType = (PortType)Enum.Parse(typeof(PortType), printer.Port);
            }
            printerObject.DynamicLibrary = (DynamicLibrary)Enum.Parse(typeof(DynamicLibrary), printer.DynamicLibrary);

            //纸张打印宽度
            printerObject.PageWidth = printer.PageWidth;
            // Connection settings go into the Data dictionary under the keys "port", "baud",
            // "lpt", "drive" and "ip".
            printerObject.Data["port"] = printer.SerialPort;
            printerObject.Data["baud"] = Convert.ToString(printer.BaudRate);

            printerObject.Data["lpt"] = printer.ParallelPort;
            printerObject.Data["drive"] = printer.DriverName;
            printerObject.Data["ip"] = printer.IpAddress;

            //解析ESC/POS命令
            printerObject.EscPosCommand.InitCommand = printer.InitCommand;
            printerObject.EscPosCommand.NormalCommand = printer.NormalCommand;
            printerObject.EscPosCommand.DoubleHeightCommand = printer.DoubleHeightCommand;
            printerObject.EscPosCommand.DoubleWidthCommand = printer.DoubleWidthCommand;
            printerObject.EscPosCommand.DoubleWidthHeightCommand = printer.DoubleWidthHeightCommand;
            printerObject.EscPosCommand.CutPageCommand = printer.CutPageCommand;
            printerObject.EscPosCommand.CashboxCommand = printer.CashboxCommand;
            printerObject.EscPosCommand.AlignCenterCommand = printer.AlignCenterCommand;
            printerObject.EscPosCommand.AlignLeftCommand = printer.AlignLeftCommand;
            printerObject.EscPosCommand.AlignRightCommand = printer.AlignRightCommand;
            printerObject.EscPosCommand.BeepCommand = printer.BeepCommand;
            printerObject.EscPosCommand.FeedBackCommand = printer.FeedBackCommand;

            //加入条码、二维码打印标志
            printerObject.FeedBackRow = printer.BackLines; //打印后进纸行数
            printerObject.PrintBarcodeFlag = printer.PrintBarcodeFlag;
            printerObject.PrintBarcodeByImage = printer.PrintBarcodeByImage;
            printerObject.PrintQrcodeFlag = printer.PrintQrcodeFlag;
            //构建是否切纸
            if (printer.CutType == "不切")
            {
                // Only the exact text "不切" disables cutting; any other value, including null,
                // turns cutting on.
                printerObject.CutPager = false;
            }
            else
            {
                printerObject.CutPager = true;
            }

            //构建是否蜂鸣
            if (printer.BeepType == "不蜂鸣")
            {
                // Likewise, only "不蜂鸣" disables the beep, and every other value enables it.
                printerObject.Beep = false;
            }
            else
            {
                printerObject.Beep = true;
            }

            //构建是否开钱箱
            printerObject.OpenCashbox = openCashbox;

            printerObject.HeaderLines = printer.HeaderLines;
            printerObject.FooterLines = printer.FooterLines;
            printerObject.Rotation = printer.Rotation.ToInt();

            return printerObject;
        }
    }
}
