/*
 * Holds a JSON-defined label layout and turns it into one block of TSC printer command text. Parse
 * writes a header (clear, label size, gap, direction), then one TEXT or BARCODE line per content
 * item whose PrintFlag is set, then a trailer that prints one copy. Item positions are
 * millimetres, converted to printer dots through DpiUtils, with the control's padding added. A
 * #...# token in an item's text is replaced from the supplied dictionary, and the #条形码# token
 * turns the item into a barcode. The whole command text is returned as a single PrintContent with
 * RowFormat.None.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidModel;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine
{
    //TSCPrinter打印模板
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class PrintLabelTemplate
    {
        /// <summary>
        /// With opt-in serialization, only members marked with JsonProperty are read or written.
        /// Parse needs both Control and ContentList to be non-null.
        /// </summary>
        [JsonProperty(PropertyName = "control")]
        public PrinterControl Control { get; set; }//控件属性

        [JsonProperty(PropertyName = "contentList")]
        public List<PrinterContent> ContentList { get; set; }//控件内容

        public List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent> Parse(DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.PrinterObject printerObject, Dictionary<string, string> dic)
        {
            // A printer rotation of 180 selects DIRECTION 0,0; any other rotation value gives
            // DIRECTION 1,0.
            bool isReverse = printerObject.Rotation == 180;//反置
            int  dpi       = printerObject.Dpi;
            // DPI convert
            // 1毫米对打印机内印的点数:8M点对应8,12M点对应12,24M点对应24

            int    TopPadding = Control.TopPadding;
            // Both paddings are whole millimetres and are converted to dots for every item, so
            // they shift all elements equally.
            int    LeftPadding = Control.LeftPadding;
            var    vropcs = new StringBuilder();

            vropcs.AppendLine("CLS");
            // SIZE uses BqWidth and BqHeight, and GAP uses LabelRowLength, all written as decimal
            // millimetre values.
            vropcs.AppendLine(string.Format("SIZE {0} mm,{1} mm", this.Control.BqWidth, this.Control.BqHeight));
            vropcs.AppendLine(string.Format("GAP {0} mm,0 mm", this.Control.LabelRowLength));
            if (isReverse)
                vropcs.AppendLine("DIRECTION 0,0");
            else
                vropcs.AppendLine("DIRECTION 1,0");

            // The trailer is built up front but appended only after all item lines, in the final
            // concatenation.
            var vrEopcs = new StringBuilder();
            vrEopcs.AppendLine("PRINT 1");
            vrEopcs.AppendLine("EOP");

            // Keeps the order of ContentList; with no flagged items the result holds only the
            // header and trailer.
            var lstVrNumber = ContentList.FindAll(x => x.PrintFlag);
            if (lstVrNumber == null)
            {
                return null;
            }

            var sb = new StringBuilder();
            string str16 = "\"TSS24.BF2\"";

            foreach (var item in lstVrNumber)
            {
                // Font size 2 doubles the width, 3 doubles the height, 4 doubles both and 5
                // triples both; any other value, including 0 and 1, prints at 1×1.
                int fontSize        = item.FontSize;
                int doubleWidthTime = 1;
                int doubleHighTime  = 1;
                switch (fontSize)
                {
                    case 2:
                        doubleWidthTime = 2;
                        break;
                    case 3:
                        doubleHighTime = 2;
                        break;

                    case 4:
                        doubleWidthTime = 2;
                        doubleHighTime  = 2;
                        break;

                    case 5:
                        doubleWidthTime = 3;
                        doubleHighTime  = 3;
                        break;
                }

                // Example at 203 dpi: X = 10 and LeftPadding = 2 give 80 + 16 = 96 dots. Position
                // and padding are converted separately, so each part is rounded on its own.
                int aPix = DpiUtils.MillimetersToDots(dpi, item.X) + DpiUtils.MillimetersToDots(dpi, Convert.ToDouble(LeftPadding));
                int bPix = DpiUtils.MillimetersToDots(dpi, item.Y) + DpiUtils.MillimetersToDots(dpi, Convert.ToDouble(TopPadding));

                // The TEXT header always uses the fixed font and rotation 0; only the barcode line
                // carries item.Rotation.
                string sNameHead = string.Format("TEXT {0},{1},{2},0,{3},{4},",
                                                 aPix, bPix, str16, doubleWidthTime, doubleHighTime);
                // The pattern is greedy and '.' stops at a line break, so in "A#x#B#y#" the single
                // match is "#x#B#y#". Only the first match in the text is ever used.
                var reg = System.Text.RegularExpressions.Regex.Matches(item.Text, @"#(.*)#");
                if (reg.Count > 0)
                {
                    var sValue  = item.Text;
                    int cindex = 0;
                    var val    = reg[0].Value;
                    // Dictionary keys include the surrounding '#' characters. Replace substitutes
                    // every occurrence of the matched token, and a missing key or an empty value
                    // removes the token.
                    if (dic.ContainsKey(val))      //第一个匹配到键值相同
                    {
                        if (!string.IsNullOrEmpty(dic[val]))     //第一个匹配到键值相同中不为空
                        {
                            sValue = item.Text.Replace(val, dic[val]);
                        }
                        else         //第一个匹配到键值相同中为空，未找条形码
                        {
                            sValue = item.Text.Replace(val, string.Empty);
                        }
                    }
                    else       //第一个匹配到键值相同未找到
                    {
                        sValue = item.Text.Replace(val, string.Empty);
                    }

                    if (cindex == 0)
                    {
                        // An item becomes a barcode only when the matched token is exactly #条形码#.
                        // Any other token prints as text, even when its substituted value is
                        // empty.
                        if (val == "#条形码#")
                        {
                            // If the barcode value is empty after substitution, the item emits no
                            // line at all.
                            if (!string.IsNullOrEmpty(sValue))
                            {
                                // EAN13 is chosen only when the print_barcode_13 setting is on
                                // (default false) and the value has exactly 13 characters; every
                                // other case uses Code 128.
                                bool vkschked = BusinessDataCache.Cache.GlobalConfigBoolValue ("print_barcode_13",false);
                                string type = "128";
                                //是否是13位，匹配EAN13格式
                                if (vkschked && sValue.Length == 13)
                                {
                                    type = "EAN13";
                                }
                                // The barcode is placed at the same dot position a text item would
                                // use, and Rotation is inserted verbatim as a string.
                                string val_bar = $"BARCODE {aPix},{bPix},\"{type}\",60,1,{item.Rotation},2,4,\"{sValue}\"";
                                sb.AppendLine(val_bar);
                            }
                        }
                        else
                        {
                            // 文本
                            // 300dpi——文本行高12点；   600dpi——文本行高24点
                            // Code 128——线粗≥2点；转译效果比较理想；
                            sb.Append(sNameHead).AppendLine("\"" + sValue + "\"");
                        }
                    }
                }
                else
                {
                    // 文本
                    // 300dpi——文本行高12点；   600dpi——文本行高24点
                    // Code 128——线粗≥2点；转译效果比较理想；
                    sb.Append(sNameHead).AppendLine("\"" + item.Text + "\"");
                }
            }
            // The order is header, then items, then trailer, so that PRINT follows every drawing
            // command that belongs on the label.
            var sb_content = new StringBuilder();

            sb_content.Append(vropcs);
            sb_content.Append(sb);
            sb_content.Append(vrEopcs);

            var        listContent = new List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent>();
            // The whole label is a single entry, using the same RowFormat.None that PrintPage
            // assigns to text rows.
            var prn    = new DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent
            {
                Content = sb_content,
                Format  = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.RowFormat.None,
            };

            listContent.Add(prn);
            return listContent;
        }
    }

    //控件属性
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class PrinterControl
    {
        /// <summary>
        /// The sizes Parse uses are in millimetres: BqWidth, BqHeight, LabelRowLength and the two
        /// paddings.
        /// </summary>
        [JsonProperty(PropertyName = "labelColumnNum")]
        public int LabelColumnNum { get; set; }

        [JsonProperty(PropertyName = "labelRowLength")]
        public decimal LabelRowLength { get; set; }

        [JsonProperty(PropertyName = "labelColumnLength")]
        public decimal LabelColumnLength { get; set; }

        [JsonProperty(PropertyName = "bqWidth")]
        public decimal BqWidth { get; set; }

        [JsonProperty(PropertyName = "bqHeight")]
        public decimal BqHeight { get; set; }

        [JsonProperty(PropertyName = "barcodeLineWidth")]
        public decimal BarcodeLineWidth { get; set; }

        [JsonProperty(PropertyName = "barcodeHeight")]
        public decimal BarcodeHeight { get; set; }

        [JsonProperty(PropertyName = "leftPadding")]
        public int LeftPadding { get; set; }

        [JsonProperty(PropertyName = "topPadding")]
        public int TopPadding { get; set; }

        [JsonProperty(PropertyName = "printBorder")]
        public bool PrintBorder { get; set; }

        [JsonProperty(PropertyName = "productNameNewLine")]
        public bool ProductNameNewLine { get; set; }
    }

    //控件内容
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class PrinterContent
    {
        /// <summary>
        /// X and Y are millimetres before padding, converted with MillimetersToDots.
        /// </summary>
        [JsonProperty(PropertyName = "x")]
        public int X { get; set; }

        [JsonProperty(PropertyName = "y")]
        public int Y { get; set; }

        [JsonProperty(PropertyName = "width")]
        public int Width { get; set; }

        [JsonProperty(PropertyName = "Height")]
        public int Height { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        [JsonProperty(PropertyName = "font")]
        public int FontSize { get; set; }

        /// <summary>
        /// 方向
        /// </summary>
        [JsonProperty(PropertyName = "rotation")]
        public string Rotation { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Text may hold a #key# token, which Parse resolves against the caller's dictionary.
        /// </summary>
        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        /// <summary>
        /// Parse emits only the items that have this flag set.
        /// </summary>
        [JsonProperty(PropertyName = "printFlag")]
        public bool PrintFlag { get; set; }
    }
}
