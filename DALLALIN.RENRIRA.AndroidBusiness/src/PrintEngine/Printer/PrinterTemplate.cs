/*
 * Turns a template of rows tagged Line, Column, Grid, Barcode, QRCode or Bitmap, each stored as
 * JSON, plus named variable values, into an ordered list of PrintContent entries for a receipt
 * printer. Parse wraps the rows in the printer's own ESC/POS command strings: init, cash drawer,
 * feed, cut and beep. Parse2TextContent lays out the same rows with the styling commands set to
 * empty. The overloads that take a List<PrintContent> restyle entries built elsewhere. Text layout
 * goes through ReplaceArgs, which substitutes regex keys, splits by the printed width from
 * GetPrintStringLength and pads with the line-style character. Commands pass through
 * ParseEscPosCommand, and images become Base64 raster bands from ConvertToBpp.
 */
namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    using Android.Graphics;
    using Java.Nio;
    using Newtonsoft.Json;
    using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
    using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
    using DALLALIN.RENRIRA.AndroidCommon;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using ZXing;
    using ZXing.Common;
    using ZXing.QrCode;
    using ZXing.Rendering;


    /// <summary>
    /// 局方模板
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    [Serializable]
    public class PrinterTemplate
    {
        #region 公共属性

        /// <summary>
        /// 翻页类型
        /// </summary>
        [JsonProperty(PropertyName = "pager")]
        public PagerType PagerType { get; set; }

        /// <summary>
        /// 一行最大长度
        /// 58mm纸对应为32个字符
        /// 76mm纸对应为42个字符
        /// </summary>
        [JsonProperty(PropertyName = "maxlength")]
        public int MaxLength { get; set; }

        /// <summary>
        /// 模板内容
        /// </summary>
        [JsonProperty(PropertyName = "rows")]
        public List<RowTemplate> Rows
        {
            // Only a getter is exposed. Json.NET's default object-creation handling therefore
            // fills this existing list when a template is read, and outside code cannot replace
            // the list itself.
            get
            {
                // The live list is returned. A caller that adds, removes or reorders rows through
                // it changes what every later Parse call prints, because rows print in list order.
                return _rows;
            }
        }

        /// <summary>
        /// 行记录
        /// </summary>
        private List<RowTemplate> _rows = new List<RowTemplate>();
        #endregion

        #region 公共方法

        /// <summary>
        /// 添加行内容
        /// </summary>
        /// <param name="row"></param>
        public void AddRow(RowTemplate row)
        {
            // The row is appended at the end, so rows print in the order they were added. A null
            // row is stored as given and makes the parse loops throw when they read its RowFormat.
            this.Rows.Add(row);
        }



        #endregion

        #region ParseEx

        /// <summary>
        /// This builds plain-text rows. Every printer command is empty, so font and alignment
        /// switches add nothing. The rows also omit init, cut, feed, cashbox and beep. Each Line
        /// and Column entry becomes its own PrintContent and keeps its style for the caller to use.
        /// </summary>
        public List<PrintContent> Parse2TextContent(PrinterObject pobject, List<VariableValue> args, int headerLine = 0, int footerLine = 0)
        {

            // A null printer object is replaced with a fresh PrinterObject. The barcode, QR and
            // image checks below then read that object's default flag values instead of throwing.
            if (pobject == null)
            {
                pobject = new PrinterObject();
            }

            if (args == null)
            {
                // With no arguments every data-source lookup misses. Line, Column and Barcode rows
                // still render once with their placeholders left as written. A Grid prints only
                // its header and separator, or nothing with NotAllowEmpty. QR and Bitmap rows
                // print nothing.
                args = new List<VariableValue>();
            }

            // Only the listed commands are set to empty. The barcode and QR command strings are
            // left unset, so the raw barcode/QR branches below depend on EscPosCommand's defaults
            // for those fields.
            EscPosCommand command = new EscPosCommand()
            {
                InitCommand = string.Empty,
                NormalCommand = string.Empty,
                DoubleWidthCommand = string.Empty,
                DoubleHeightCommand = string.Empty,
                DoubleWidthHeightCommand = string.Empty,

                CutPageCommand = string.Empty,
                CashboxCommand = string.Empty,
                AlignLeftCommand = string.Empty,
                AlignCenterCommand = string.Empty,
                AlignRightCommand = string.Empty,

                FeedBackCommand = string.Empty,
                BeepCommand = string.Empty
            };
            //初始化打印内容
            List<PrintContent> printers = new List<PrintContent>();


            //指定头部空行
            for (int i = 0; i < headerLine; i++)
            {
                // Each blank header line is its own PrintContent in normal font and left
                // alignment, so a consumer sees it as a separate entry ahead of the template rows.
                PrintContent printstring = new PrintContent();
                printstring.Format = RowFormat.Line;
                // The text path writes a single space as the blank line, while Parse's header
                // lines are truly empty.
                printstring.Content = new StringBuilder().AppendLine(" ");
                printstring.AlignStyle = AlignStyle.居左;
                printstring.FontStyle = FontStyle.正常字体;
                printstring.BitmapFile = string.Empty;
                printers.Add(printstring);
            }

            // Rows are handled in list order, and each adds zero or more PrintContent entries.
            // Every case reads item.Template through ToString and deserializes it into its own
            // template class, so the stored JSON must match the RowFormat the row is tagged with.
            foreach (var item in this.Rows)
            {
                RowFormat rowFormat = item.RowFormat;
                switch (rowFormat)
                {
                    case RowFormat.Line:
                        {
                            // The Line template's text is rendered once per record. The data
                            // source is found by DataSourceKey using exact, case-sensitive string
                            // equality.
                            LineTemplate template = JSON.Deserialize<LineTemplate>(item.Template.ToString());

                            var args1 = new List<Dictionary<string, string>>();
                            if (args.Exists(x => x.Key == template.DataSourceKey))
                            {
                                // When a key appears more than once, the last value wins.
                                var temp = args.FindLast(x => x.Key == template.DataSourceKey);

                                // A List value must hold a JSON array of string dictionaries, one
                                // per record. Any other DataType is read as a single JSON object
                                // and becomes a one-record list.
                                if (temp.DataType == DataType.List)
                                {
                                    args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                }
                                else
                                {
                                    var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                    args1.Add(dic);
                                }
                            }

                            // A missing data source still renders the line once, with no
                            // substitutions.
                            if (!args1.Any())
                            {
                                args1.Add(new Dictionary<string, string>());
                            }

                            foreach (var args2 in args1)
                            {
                                PrintContent printstring = new PrintContent();
                                printstring.Format = RowFormat.Line;
                                printstring.FontStyle = template.FontStyle;
                                printstring.AlignStyle = template.AlignStyle;
                                // The six-argument ReplaceArgs wraps the text at MaxLength and
                                // pads each piece, so one PrintContent can hold several
                                // NewLine-separated lines for one record. Every command is empty
                                // here, so no font bytes are added, and the style travels only in
                                // FontStyle and AlignStyle.
                                printstring.Content = new StringBuilder(ReplaceArgs(template.Content, args2, MaxLength, template.AlignStyle, template.FontStyle, template.LineStyle));


                                printers.Add(printstring);
                            }
                        }
                        ; break;
                    case RowFormat.Column:
                        {
                            // A Column row stores a JSON array of LineTemplate objects rather than
                            // a single template. Each side keeps its own DataSourceKey and Length.
                            List<LineTemplate> templates = JSON.Deserialize<List<LineTemplate>>(item.Template.ToString());

                            // Column rows read exactly the first two templates; fewer than two
                            // throws, and any extra are ignored.
                            var lineTemplatesList = MergeLineTemplate(templates[0], templates[1], args, command);


                            // Each merged string becomes its own PrintContent tagged Column. The
                            // font prefix that MergeLineTemplate adds is empty here, and the entry
                            // takes its FontStyle and AlignStyle from the left template only.
                            foreach (var printstring in lineTemplatesList)
                            {
                                PrintContent printContent = new PrintContent();
                                printContent.Format = RowFormat.Column;
                                printContent.FontStyle = templates[0].FontStyle;

                                printContent.AlignStyle = templates[0].AlignStyle;

                                printContent.Content = new StringBuilder(printstring);

                                printers.Add(printContent);
                            }
                        }
                        break;
                    case RowFormat.Grid:
                        {
                            // The grid layout below matches the command path in Parse step for
                            // step. The only difference is that every ParseFontStyle call returns
                            // an empty string here, so a layout change has to be made in both
                            // places to keep the two outputs aligned.
                            GridTemplate template = JSON.Deserialize<GridTemplate>(item.Template.ToString());

                            var args1 = new List<Dictionary<string, string>>();
                            if (args.Exists(x => x.Key == template.DataSourceKey))
                            {
                                var temp = args.FindLast(x => x.Key == template.DataSourceKey);

                                if (temp.DataType == DataType.List)
                                {
                                    args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                }
                                else
                                {
                                    var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                    args1.Add(dic);
                                }

                            }

                            // With NotAllowEmpty, a grid with no data rows is dropped entirely,
                            // header and separator included.
                            if (template.NotAllowEmpty && args1.Count == 0)
                            {
                                // continue moves to the next template row, so nothing at all is
                                // added to printers for this grid.
                                continue;
                            }

                            // The whole grid goes into this one PrintContent: header, separator
                            // and every record. Line rows in this method instead get one entry per
                            // record.
                            var printerContent = new PrintContent();//打印格式
                            printerContent.Format = RowFormat.Grid;
                            StringBuilder content = new StringBuilder();//打印内容
                            //获取分割符号
                            var seq = ParseLineType(template.LineStyle);
                            //单元格列数位置
                            Dictionary<int, Dictionary<int, int>> loc = new Dictionary<int, Dictionary<int, int>>();//行列数量(第一个int为列数，第二个为(key为第几个单元格，value为终点位置))
                            // loc maps each RowSeq to a dictionary from global cell number to
                            // cumulative right edge within that physical line. It is filled while
                            // the header is laid out and read again for every record.
                            Dictionary<int, int> posForIndex = new Dictionary<int, int>();//每行的List
                            int supgleIndex = 0;//计数单元格



                            //判断是否启用表头
                            int pos = 0;
                            // NotAllowHeader only hides the header text and its line break. The
                            // loop below still runs, because it is what records the column widths
                            // in loc.
                            var pagerHeard_flag = template.NotAllowHeader;
                            // The header font starts as 正常字体. It switches to the template's
                            // FontStyle only when HeaderFontStyle is false, so a true
                            // HeaderFontStyle keeps the header in normal font.
                            FontStyle fontStyle = FontStyle.正常字体;
                            if (!pagerHeard_flag)
                            {
                                if (!template.HeaderFontStyle)
                                {
                                    fontStyle = template.FontStyle;
                                }
                                content.Append(ParseFontStyle(fontStyle, command));
                            }

                            // Columns are ordered by RowSeq, and OrderBy is stable, so columns in
                            // one row keep their template order. Each distinct RowSeq is one
                            // physical line of the header and of every data record.
                            var columns = template.Columns.OrderBy(x => x.RowSeq);
                            //表头处理逻辑，返回表头样式即所有列数及格子长度
                            int rowIndex = -1;//用于比较到新的columns
                            bool tagRow = false;//如果为真，代表开启了多行操作
                            // columns is a deferred OrderBy query. Each foreach over it, here and
                            // once per record below, sorts template.Columns again and yields the
                            // same order.
                            foreach (var column in columns)
                            {
                                // When RowSeq changes, the previous row's cumulative end positions
                                // are saved to loc and pos restarts at 0. The cell index
                                // supgleIndex keeps counting across rows, so it is not reset.
                                if (rowIndex != -1 && rowIndex != column.RowSeq)
                                {
                                    pos = 0;
                                    loc.Add(rowIndex, posForIndex);//添加上一行的信息

                                    posForIndex = new Dictionary<int, int>();//生成一个新的计数列表
                                    // Once set, tagRow stays true for the rest of the header loop.
                                    // It therefore marks every column after the first RowSeq, not
                                    // just the first column of a new one.
                                    tagRow = true;
                                }
                                rowIndex = column.RowSeq;

                                pos += column.Length;
                                // posForIndex maps the global cell number to that cell's right
                                // edge. Example: widths 10,8,14 on row 0 give {0:10, 1:18, 2:32}.
                                posForIndex.Add(supgleIndex++, pos);//增加单元格以及相对应的宽度
                                // Header names get no substitution, because args is null.
                                // ReplaceArgs wraps them at the column's Length and pads them with
                                // spaces in the header font.
                                var col_str = ReplaceArgs(column.Name, null, column.Length, column.AlignStyle, fontStyle, LineStyle.不填充);

                                var len = GetPrintStringLength(col_str, fontStyle);
                                // ReplaceArgs has already padded the name, so over_len is usually
                                // small. Example: a 10-wide column named "Qty", left aligned in
                                // normal font, comes back as "Qty" plus 7 spaces, so over_len is
                                // 0. Centred, it comes back as 3 + "Qty" + 3, width 9, so one more
                                // space is added.
                                var over_len = column.Length - len;
                                if (!pagerHeard_flag)
                                {
                                    // With HeaderOneRow, only the first RowSeq's column names
                                    // print. Later rows still register their widths for data
                                    // layout.
                                    if (tagRow && template.HeaderOneRow)
                                    {

                                    }
                                    else
                                    {
                                        // Cells are written back to back with no separator, so a
                                        // header cell whose name fits occupies exactly its Length.
                                        // A longer name is split onto extra lines by ReplaceArgs;
                                        // over_len then goes negative and adds nothing.
                                        content.Append(col_str + "".PadRight(over_len < 0 ? 0 : over_len, Convert.ToChar(" ")));
                                    }
                                }
                            }
                            // The last row's positions are saved after the loop. Duplicate RowSeq
                            // values that are not contiguous cannot occur, because of the
                            // ordering.
                            loc.Add(rowIndex, posForIndex);//添加上一行的信息
                            //打印表头
                            if (!pagerHeard_flag)
                            {
                                // A single line break ends the header even when it has several
                                // RowSeq lines. With HeaderOneRow off, the names from all RowSeq
                                // lines therefore run together on one printed line.
                                content.AppendLine("");
                            }

                            //打印分割行
                            if (!string.IsNullOrEmpty(seq.Trim()))
                            {
                                content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                // The separator is always MaxLength copies of the fill character
                                // in normal font, whatever the column widths add up to.
                                content.AppendLine("".PadRight(this.MaxLength, Convert.ToChar(seq)));
                            }

                            //打印单元格数据
                            for (int entry = 0; entry < args1.Count; entry++)
                            {
                                // With ContainsTotalRow, the last record is the total. It is
                                // skipped unless OutputTotalRow is set, and otherwise follows its
                                // own separator line.
                                if (template.ContainsTotalRow)
                                {
                                    // With a single record and ContainsTotalRow set, that one
                                    // record is the total row, so it is hidden unless
                                    // OutputTotalRow is set.
                                    if ((entry + 1) == args1.Count)
                                    {
                                        if (!template.OutputTotalRow)
                                        {
                                            continue;
                                        }

                                        //打印分割行
                                        content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                        // Unlike the header separator, this rule is printed even
                                        // when the line style is blank, which gives a row of
                                        // spaces.
                                        content.AppendLine("".PadRight(MaxLength, Convert.ToChar(seq)));
                                    }
                                }

                                // index counts columns across the whole record, through every
                                // RowSeq, and is the key into dic, the per-record table of
                                // overflow end positions.
                                var index = 0;
                                Dictionary<int, int> dic = new Dictionary<int, int>();
                                //获取当前行的动态树
                                int tag_count = -1;
                                foreach (var column in columns)
                                {
                                    // count is the end-position table for this column's RowSeq
                                    // line, built in the header pass. Every RowSeq in columns was
                                    // added to loc there, so the lookup finds it.
                                    var count = loc[column.RowSeq];
                                    // Starting a new RowSeq within the same record breaks the
                                    // line.
                                    if (tag_count != -1 && tag_count != column.RowSeq)
                                    {
                                        // No break is written before the first RowSeq line or
                                        // after the last one here. The record's closing break
                                        // comes after this loop.
                                        content.AppendLine("");

                                    }



                                    tag_count = column.RowSeq;


                                    //判断是否需要换行
                                    if (template.AllowNewLine)
                                    {
                                        // AllowNewLine is passed as fullLine, so the value is not
                                        // split at the column width. The whole value comes back as
                                        // one piece, padded only when it fits.
                                        string printContent_check = ReplaceArgs(column.DataMember, template.AllowNewLine, args1[entry], column.Length, column.AlignStyle, template.FontStyle, LineStyle.不填充);

                                        var printLength_check = GetPrintStringLength(printContent_check, template.FontStyle);
                                        //判断当前单元格字符是否超出格子的长度
                                        if (printLength_check > column.Length)
                                        {
                                            // count is indexed by the column's position within the
                                            // whole record, but loc keys hold global cell numbers.
                                            // This lookup matches only while index and the cell
                                            // number line up.
                                            dic[index] = count[index];
                                        }
                                        else
                                        {
                                            dic[index] = 0;
                                        }

                                        //如果为True,代表单元格发生溢出格式化
                                        if (dic[index] > 0)
                                        {
                                            // An overflowing cell is indented by the previous
                                            // cell's recorded end, which is 0 unless that cell
                                            // overflowed too, and ends its own line.
                                            int i = index == 0 ? 0 : dic[index - 1];
                                            content.Append(ParseFontStyle(template.FontStyle, command));
                                            content.AppendLine("".PadLeft(i, ' ') + printContent_check);
                                        }
                                        else
                                        {
                                            // A cell that fits is indented to its own column when
                                            // the cell before it overflowed. Example: widths 10
                                            // and 8 on one RowSeq, with a first value 14 wide.
                                            // That value prints on its own line and dic[0] becomes
                                            // 10. The second value, 5 wide, gets 10 spaces, then
                                            // its text, then 2 fill spaces from ReplaceArgs and 1
                                            // more here, ending at column 18.
                                            int i = index == 0 ? 0 : dic[index - 1];

                                            content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                            content.Append("".PadLeft(i, ' '));


                                            // A cell that fits is padded to its column width.
                                            // Padding is written in normal font so the spaces keep
                                            // single-column width.
                                            int over_check = column.Length - printLength_check;

                                            content.Append(ParseFontStyle(template.FontStyle, command));
                                            content.Append(printContent_check);
                                            if (over_check > 0)
                                            {
                                                content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                                content.Append("".PadRight(over_check < 0 ? 0 : over_check, ' '));
                                            }
                                        }
                                    }
                                    else
                                    {

                                        // Without AllowNewLine, the seven-argument ReplaceArgs
                                        // splits a long value at each multiple of the column width
                                        // and joins the pieces with NewLine. The continuation
                                        // therefore starts at the left edge of the paper, not
                                        // under its own column.
                                        string printContent = ReplaceArgs(column.DataMember, template.AllowNewLine, args1[entry], column.Length, column.AlignStyle, template.FontStyle, LineStyle.不填充);

                                        //计算字符长度
                                        var printLength = GetPrintStringLength(printContent, template.FontStyle);
                                        //计算剩余长度
                                        var over = column.Length - printLength;

                                        // Each cell sets its own font command before its text, and
                                        // padding is written after a normal-font command, so no
                                        // style carries from one cell into the next.
                                        content.Append(ParseFontStyle(template.FontStyle, command));
                                        content.Append(printContent);
                                        if (over > 0)
                                        {
                                            content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                            content.Append("".PadRight(over < 0 ? 0 : over, ' '));
                                        }
                                    }
                                    index++;
                                }
                                // Each record ends with a line break after its last column.
                                content.AppendLine("");
                            }

                            // The content ends with the last record's line break, or with the
                            // header or separator when there are no records.
                            printerContent.Content = content;
                            printers.Add(printerContent);
                        }
                        ; break;
                    case RowFormat.Barcode:
                        {
                            // Barcodes render only when PrintBarcodeFlag is exactly 1. Content
                            // with anything other than ASCII digits is dropped silently.
                            if (pobject.PrintBarcodeFlag == 1)
                            {
                                // The template is deserialized only when barcodes are enabled, so
                                // a barcode row is not parsed at all while they are disabled.
                                var template = JSON.Deserialize<BarcodeTemplate>(item.Template.ToString());

                                var args1 = new List<Dictionary<string, string>>();
                                if (args.Exists(x => x.Key == template.DataSourceKey))
                                {
                                    var temp = args.FindLast(x => x.Key == template.DataSourceKey);
                                    if (temp.DataType == DataType.List)
                                    {
                                        args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                    }
                                    else
                                    {
                                        var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                        args1.Add(dic);
                                    }
                                }

                                if (!args1.Any())
                                {
                                    args1.Add(new Dictionary<string, string>());
                                }

                                foreach (var args2 in args1)
                                {
                                    // Both the label and the value pass through ReplaceArgs, which
                                    // pads them to MaxLength with spaces, so each use below trims
                                    // them first. A value wider than MaxLength gets a line break
                                    // inserted, which then fails IsNumber and drops the barcode.
                                    bool showLable = template.ShowLable;
                                    var lableContent = ReplaceArgs(template.LableContent, args2, MaxLength, template.AlignStyle, template.FontStyle, LineStyle.不填充);
                                    var content = ReplaceArgs(template.Content, args2, MaxLength, template.AlignStyle, template.FontStyle, LineStyle.不填充);

                                    //标签为空则以不显示
                                    if (string.IsNullOrEmpty(lableContent.Trim()))
                                    {
                                        lableContent = content.Trim();
                                    }

                                    // A blank value drops the barcode for this record silently,
                                    // and no placeholder entry is added.
                                    if (!string.IsNullOrEmpty(content.Trim()))
                                    {
                                        if (this.IsNumber(content.Trim()))
                                        {
                                            PrintContent printContent = new PrintContent();
                                            printContent.Format = RowFormat.Barcode;

                                            StringBuilder printstring = new StringBuilder();

                                            printstring.Append(ParseFontStyle(template.FontStyle, command));

                                            // Alignment values other than these three add no
                                            // alignment command.
                                            switch (template.AlignStyle)
                                            {
                                                case AlignStyle.居左: printstring.Append(ParseEscPosCommand(command.AlignLeftCommand)); break;
                                                case AlignStyle.居中: printstring.Append(ParseEscPosCommand(command.AlignCenterCommand)); break;
                                                case AlignStyle.居右: printstring.Append(ParseEscPosCommand(command.AlignRightCommand)); break;
                                            }

                                            // In image mode the row carries a Base64 raster in
                                            // BitmapFile, and the text keeps only the style, the
                                            // alignment and a line break.
                                            if (pobject.PrintBarcodeByImage == 1)
                                            {
                                                printstring.AppendLine("");
                                                // The image path still sits behind the IsNumber
                                                // check above, so only digit strings reach the
                                                // CODE_128 image encoder from here.
                                                printContent.BitmapFile = BuilderBarcode(content.Trim(), showLable, lableContent.Trim(), template.AlignStyle);
                                            }
                                            else
                                            {
                                                //标签打印指令
                                                printstring.Append(ParseEscPosCommand(command.BarcodeLabelLocation.Replace("n", showLable ? "2" : "0")));
                                                // The barcode height is fixed at 100.
                                                printstring.Append(ParseEscPosCommand(command.BarcodeHeightCommand.Replace("n", "100")));

                                                var num = Encoding.GetEncoding("GBK").GetBytes(content.Trim()).Length;

                                                //条码打印指令
                                                var temp_printString = this.ParseNumber2Code(content.Trim());
                                                // m = 73 selects the CODE128 symbology, and n is the
                                                // byte count from ParseNumber2Code. The count must
                                                // match the data that follows.
                                                printstring.Append(ParseEscPosCommand(command.BarcodeCommand.Replace("m", "73").Replace("n", temp_printString.Item1.ToString())));
                                                // The packed digits follow the command bytes
                                                // directly, and AppendLine ends the barcode line.
                                                printstring.AppendLine(temp_printString.Item2);
                                            }

                                            printContent.Content = printstring;
                                            printers.Add(printContent);
                                        }
                                    }
                                }
                            }
                        }
                        ; break;
                    case RowFormat.QRCode:
                        {
                            if (pobject.PrintQrcodeFlag == 1)
                            {
                                // The QR template is deserialized only when PrintQrcodeFlag is 1.
                                var template = JSON.Deserialize<QRCodeTemplate>(item.Template.ToString());

                                var args1 = new List<Dictionary<string, string>>();
                                if (args.Exists(x => x.Key == template.DataSourceKey))
                                {
                                    var temp = args.FindLast(x => x.Key == template.DataSourceKey);

                                    if (temp.DataType == DataType.List)
                                    {
                                        args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                    }
                                    else
                                    {
                                        var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                        args1.Add(dic);
                                    }
                                }
                                // QR rows have no default empty record, so a missing data source
                                // prints no QR code. Line and Barcode rows do get one.
                                foreach (var args2 in args1)
                                {
                                    // The QR text is substituted directly, without ReplaceArgs, so
                                    // it is never wrapped, padded or width-checked. Keys still act
                                    // as case-insensitive regular expressions.
                                    string content = template.Content;
                                    // args2 is null when a List value's JSON array holds a null
                                    // element. That record then prints the template Content
                                    // unchanged.
                                    if (args2 != null)
                                    {
                                        foreach (var item1 in args2)
                                        {
                                            Regex regex = new Regex(item1.Key, RegexOptions.IgnoreCase);

                                            if (item1.Value != null)
                                            {
                                                content = regex.Replace(content, item1.Value.ToString());
                                            }
                                        }
                                    }

                                    // QR content that is blank after substitution adds no entry.
                                    if (!string.IsNullOrEmpty(content.Trim()))
                                    {
                                        PrintContent printContent = new PrintContent();
                                        printContent.Format = RowFormat.QRCode;

                                        StringBuilder printstring = new StringBuilder();

                                        printstring.Append(ParseFontStyle(template.FontStyle, command));

                                        switch (template.AlignStyle)
                                        {
                                            case AlignStyle.居左: printstring.Append(ParseEscPosCommand(command.AlignLeftCommand)); break;
                                            case AlignStyle.居中: printstring.Append(ParseEscPosCommand(command.AlignCenterCommand)); break;
                                            case AlignStyle.居右: printstring.Append(ParseEscPosCommand(command.AlignRightCommand)); break;
                                        }

                                        if (pobject.PrintBarcodeByImage == 1)
                                        {
                                            printstring.AppendLine("");
                                            // Image mode passes the untrimmed content to the
                                            // encoder while the command branch below trims it, so
                                            // leading or trailing spaces are encoded only in
                                            // images.
                                            printContent.BitmapFile = BuilderQRCode(content, template.SizeMode);
                                        }
                                        else
                                        {
                                            // The store-data length is the GBK byte count of the
                                            // trimmed content plus 3.
                                            var num = Encoding.GetEncoding("GBK").GetBytes(content.Trim()).Length + 3;
                                            printstring.Append(ParseEscPosCommand(command.QrcodeStoreData.Replace("n", num.ToString())));
                                            // These characters become the bytes counted in num, so
                                            // the count and the data must both come from the same
                                            // trimmed string.
                                            printstring.Append(content.Trim());
                                            // The module size is fixed at 7 and the
                                            // error-correction parameter at 49.
                                            printstring.Append(ParseEscPosCommand(command.QrcodeSize.Replace("n", "7")));
                                            printstring.Append(ParseEscPosCommand(command.QrcodeErrorCorrectionLevel.Replace("n", "49")));
                                            printstring.AppendLine(ParseEscPosCommand(command.QrcodePrint));
                                        }

                                        printContent.Content = printstring;
                                        printers.Add(printContent);
                                    }
                                }
                            }
                        }
                        ; break;
                    case RowFormat.Bitmap:
                        {
                            // Bitmap rows read their file path per record. A missing data source
                            // gives no records and so no image.
                            var template = JSON.Deserialize<BitmapTemplate>(item.Template.ToString());

                            var args1 = new List<Dictionary<string, string>>();
                            if (args.Exists(x => x.Key == template.DataSourceKey))
                            {
                                var temp = args.FindLast(x => x.Key == template.DataSourceKey);

                                if (temp.DataType == DataType.List)
                                {
                                    args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                }
                                else
                                {
                                    var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                    args1.Add(dic);
                                }
                            }
                            foreach (var args2 in args1)
                            {
                                string content = string.Empty;
                                // Bitmap rows take the file path from the record field named by
                                // template.Content, without regex substitution. A missing file
                                // silently skips the row.
                                if (args2.ContainsKey(template.Content))
                                {
                                    // The path is read by exact key, with the dictionary's default
                                    // case-sensitive comparison.
                                    content = args2[template.Content];
                                }

                                if (!string.IsNullOrEmpty(content)
                                    && File.Exists(content.Trim()))
                                {
                                    PrintContent printContent = new PrintContent();
                                    // In the text path a bitmap row is tagged QRCode, and its
                                    // style goes on the PrintContent rather than into command
                                    // text.
                                    printContent.Format = RowFormat.QRCode;


                                    printContent.FontStyle = template.FontStyle;


                                    printContent.AlignStyle = template.AlignStyle;

                                    printContent.Content = new StringBuilder();

                                    // BitmapFactory.DecodeFile returns null for a file it cannot
                                    // decode. continue then moves on to the next record without
                                    // adding an entry.
                                    var bitmap = BitmapFactory.DecodeFile(content.Trim());
                                    if (bitmap == null)
                                    {
                                        continue;
                                    }

                                    // BitmapFile now holds the Base64 raster, not a path, so later
                                    // code must not treat it as a file name.
                                    printContent.BitmapFile = ConvertToBpp(bitmap);
                                    // The Android bitmap is released right after conversion, and
                                    // ConvertToBpp keeps no reference to it.
                                    bitmap.Dispose();

                                    printers.Add(printContent);
                                }
                            }
                        }
                        ; break;
                }
            }

            //指定尾部空行
            for (int i = 0; i < footerLine; i++)
            {
                // Footer lines carry a single space in every method here, while the header lines
                // of the other three methods are empty.
                PrintContent printstring = new PrintContent();
                printstring.Format = RowFormat.Line;
                printstring.Content = new StringBuilder().AppendLine(" ");
                printstring.AlignStyle = AlignStyle.居左;
                printstring.FontStyle = FontStyle.正常字体;
                printstring.BitmapFile = string.Empty;
                printers.Add(printstring);
            }

            // The list holds the header lines, then the template rows in order, then the footer
            // lines.
            return printers;
        }

        /// <summary>
        /// Runs the command path with the header and footer line counts stored on the printer
        /// object.
        /// </summary>
        public List<PrintContent> ParseEx(PrinterObject pobject, List<VariableValue> args)
        {
            // ParseEx needs a non-null pobject, because it reads the header and footer counts
            // before Parse's null fallback can apply.
            return this.Parse(pobject, args, pobject.HeaderLines, pobject.FooterLines);
        }

        /// <summary>
        /// 转换成要打印的数据
        /// </summary>
        /// <param name="pobject"></param>
        /// <param name="args"></param>
        /// <param name="headerLine">指定头部空行数</param>
        /// <param name="footerLine">指定尾部空行数</param>
        /// <returns></returns>
        public List<PrintContent> Parse(PrinterObject pobject, List<VariableValue> args, int headerLine = 0, int footerLine = 0)
        {

            // A null pobject is replaced here, unlike in ParseEx. Every command string in its
            // EscPosCommand must be a comma list of decimal byte values for ParseEscPosCommand.
            if (pobject == null)
            {
                pobject = new PrinterObject();
            }

            if (args == null)
            {
                args = new List<VariableValue>();
            }

            //初始化打印内容
            List<PrintContent> printers = new List<PrintContent>();

            //初始化打印指令
            EscPosCommand command = pobject.EscPosCommand;

            // Init must come first, because it resets the printer mode before the cashbox, feed or
            // styled text.
            PrintContent initstring = new PrintContent();
            initstring.Format = RowFormat.Line;
            // The init command is a separate entry at the head of the list, so a consumer that
            // sends entries in order resets the printer before anything else.
            initstring.Content = new StringBuilder().Append(this.ParseEscPosCommand(command.InitCommand));
            printers.Add(initstring);

            //打印钱柜出钱指令
            if (pobject.OpenCashbox)
            {
                PrintContent cashbox = new PrintContent();
                cashbox.Format = RowFormat.Line;
                cashbox.Content = new StringBuilder().Append(this.ParseEscPosCommand(command.CashboxCommand));
                // The cash-drawer command goes right after init and before any feed, header or
                // content entry.
                printers.Add(cashbox);
            }

            //打印走纸指令
            if (pobject.FeedBackRow > 0)
            {
                PrintContent feedback = new PrintContent();
                feedback.Format = RowFormat.Line;
                StringBuilder content = new StringBuilder();
                // The counter runs from FeedBackRow down to 1, so exactly FeedBackRow copies of
                // the command are appended. A zero or negative value skips the block entirely.
                for (int i = pobject.FeedBackRow; i > 0; i--)//走纸机制,主要是把纸往前移几行
                {
                    // Every feed command is sent with n replaced by 1, repeated FeedBackRow times.
                    // Replace(char) changes every 'n' in the command string.
                    content.Append(this.ParseEscPosCommand(command.FeedBackCommand.Replace('n', '1')));
                }
                feedback.Content = content;
                printers.Add(feedback);
            }

            //指定头部空行
            for (int i = 0; i < headerLine; i++)
            {
                PrintContent printstring = new PrintContent();
                printstring.Format = RowFormat.Line;
                printstring.Content = new StringBuilder().AppendLine("");
                printstring.AlignStyle = AlignStyle.居左;
                printstring.FontStyle = FontStyle.正常字体;
                printstring.BitmapFile = string.Empty;
                printers.Add(printstring);
            }

            //循环打印内容
            foreach (var item in this.Rows)
            {
                RowFormat rowFormat = item.RowFormat;
                switch (rowFormat)
                {
                    case RowFormat.Line:
                        {
                            // Line rows take their records the same way as in the text path: from
                            // the last VariableValue whose Key equals DataSourceKey.
                            LineTemplate template = JSON.Deserialize<LineTemplate>(item.Template.ToString());

                            var args1 = new List<Dictionary<string, string>>();
                            if (args.Exists(x => x.Key == template.DataSourceKey))
                            {
                                var temp = args.FindLast(x => x.Key == template.DataSourceKey);

                                if (temp.DataType == DataType.List)
                                {
                                    args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                }
                                else
                                {
                                    var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                    args1.Add(dic);
                                }
                            }

                            if (!args1.Any())
                            {
                                args1.Add(new Dictionary<string, string>());
                            }

                            // In this command path all records of one Line template go into a
                            // single PrintContent, each with its own font command.
                            // Parse2TextContent instead emits one entry per record.
                            PrintContent printstring = new PrintContent();
                            printstring.Format = RowFormat.Line;
                            StringBuilder content = new StringBuilder();
                            foreach (var args2 in args1)
                            {
                                // Each record's text is preceded by its font command and closed by
                                // AppendLine. A record that ReplaceArgs wrapped keeps the font
                                // across its inner line breaks and ends on its own line.
                                content.Append(ParseFontStyle(template.FontStyle, command));

                                content.AppendLine(ReplaceArgs(template.Content, args2, MaxLength, template.AlignStyle, template.FontStyle, template.LineStyle));
                            }
                            printstring.Content = content;
                            printers.Add(printstring);
                        }
                        ; break;
                    case RowFormat.Column:
                        {
                            List<LineTemplate> templates = JSON.Deserialize<List<LineTemplate>>(item.Template.ToString());

                            // Both sides are rendered by MergeLineTemplate with the printer's real
                            // commands, so each merged line starts with the left template's font
                            // bytes.
                            var lineTemplatesList = MergeLineTemplate(templates[0], templates[1], args, command);


                            PrintContent printstring = new PrintContent();
                            printstring.Format = RowFormat.Column;
                            StringBuilder content = new StringBuilder();
                            foreach (var line in lineTemplatesList)
                            {
                                // All merged lines share one PrintContent, each closed by a line
                                // break, where the text path gives each line its own entry.
                                content.AppendLine(line);
                            }
                            printstring.Content = content;
                            printers.Add(printstring);
                        }
                        break;
                    case RowFormat.Grid:
                        {
                            GridTemplate template = JSON.Deserialize<GridTemplate>(item.Template.ToString());

                            var args1 = new List<Dictionary<string, string>>();
                            if (args.Exists(x => x.Key == template.DataSourceKey))
                            {
                                var temp = args.FindLast(x => x.Key == template.DataSourceKey);

                                if (temp.DataType == DataType.List)
                                {
                                    args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                }
                                else
                                {
                                    var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                    args1.Add(dic);
                                }

                            }

                            if (template.NotAllowEmpty && args1.Count == 0)
                            {
                                continue;
                            }

                            var printerContent = new PrintContent();//打印格式
                            printerContent.Format = RowFormat.Grid;
                            StringBuilder content = new StringBuilder();//打印内容
                                                                        //获取分割符号
                            var seq = ParseLineType(template.LineStyle);
                            //单元格列数位置
                            Dictionary<int, Dictionary<int, int>> loc = new Dictionary<int, Dictionary<int, int>>();//行列数量(第一个int为列数，第二个为(key为第几个单元格，value为终点位置))
                            Dictionary<int, int> posForIndex = new Dictionary<int, int>();//每行的List
                            int supgleIndex = 0;//计数单元格



                            //判断是否启用表头
                            int pos = 0;
                            var pagerHeard_flag = template.NotAllowHeader;
                            FontStyle fontStyle = FontStyle.正常字体;
                            if (!pagerHeard_flag)
                            {
                                if (!template.HeaderFontStyle)
                                {
                                    fontStyle = template.FontStyle;
                                }
                                content.Append(ParseFontStyle(fontStyle, command));
                            }

                            // The ordering, layout and overflow rules are the same as in
                            // Parse2TextContent. Only the font commands differ, because here they
                            // are the printer's real bytes.
                            var columns = template.Columns.OrderBy(x => x.RowSeq);
                            //表头处理逻辑，返回表头样式即所有列数及格子长度
                            int rowIndex = -1;//用于比较到新的columns
                            bool tagRow = false;//如果为真，代表开启了多行操作
                            foreach (var column in columns)
                            {
                                if (rowIndex != -1 && rowIndex != column.RowSeq)
                                {
                                    pos = 0;
                                    loc.Add(rowIndex, posForIndex);//添加上一行的信息

                                    posForIndex = new Dictionary<int, int>();//生成一个新的计数列表
                                    tagRow = true;
                                }
                                rowIndex = column.RowSeq;

                                pos += column.Length;
                                // Example with two physical lines: RowSeq 0 with widths 10 and 8,
                                // and RowSeq 1 with width 18. loc becomes {0:{0:10, 1:18},
                                // 1:{2:18}}. The last cell is number 2 because the counter carries
                                // on across rows.
                                posForIndex.Add(supgleIndex++, pos);//增加单元格以及相对应的宽度
                                var col_str = ReplaceArgs(column.Name, null, column.Length, column.AlignStyle, fontStyle, LineStyle.不填充);

                                var len = GetPrintStringLength(col_str, fontStyle);
                                var over_len = column.Length - len;
                                if (!pagerHeard_flag)
                                {
                                    if (tagRow && template.HeaderOneRow)
                                    {

                                    }
                                    else
                                    {
                                        content.Append(col_str + "".PadRight(over_len < 0 ? 0 : over_len, Convert.ToChar(" ")));
                                    }
                                }
                            }
                            // When the header loop ends, the last RowSeq's table is stored. With
                            // no columns at all, rowIndex is still -1 and loc gets an empty table
                            // under key -1.
                            loc.Add(rowIndex, posForIndex);//添加上一行的信息
                            //打印表头
                            if (!pagerHeard_flag)
                            {
                                content.AppendLine("");
                            }

                            //打印分割行
                            if (!string.IsNullOrEmpty(seq.Trim()))
                            {
                                content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                // Convert.ToChar reads the one-character string from
                                // ParseLineType, which always returns exactly one character.
                                content.AppendLine("".PadRight(this.MaxLength, Convert.ToChar(seq)));
                            }

                            //打印单元格数据
                            for (int entry = 0; entry < args1.Count; entry++)
                            {
                                if (template.ContainsTotalRow)
                                {
                                    if ((entry + 1) == args1.Count)
                                    {
                                        if (!template.OutputTotalRow)
                                        {
                                            continue;
                                        }
                                        //打印分割行
                                        content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                        content.AppendLine("".PadRight(MaxLength, Convert.ToChar(seq)));
                                    }
                                }

                                var index = 0;
                                Dictionary<int, int> dic = new Dictionary<int, int>();
                                //获取当前行的动态树
                                int tag_count = -1;
                                foreach (var column in columns)
                                {
                                    var count = loc[column.RowSeq];
                                    if (tag_count != -1 && tag_count != column.RowSeq)
                                    {
                                        content.AppendLine("");

                                    }

                                    

                                    tag_count = column.RowSeq;


                                    //判断是否需要换行
                                    if (template.AllowNewLine)
                                    {
                                        string printContent_check = ReplaceArgs(column.DataMember, template.AllowNewLine, args1[entry], column.Length, column.AlignStyle, template.FontStyle, LineStyle.不填充);

                                        var printLength_check = GetPrintStringLength(printContent_check, template.FontStyle);
                                        //判断当前单元格字符是否超出格子的长度
                                        if (printLength_check > column.Length)
                                        {
                                            // With loc {0:{0:10, 1:18}, 1:{2:18}}, the column at
                                            // index 2 reads count[2] from RowSeq 1's table, where
                                            // that key exists. The lookup succeeds as long as the
                                            // header pass numbered the cells in the same order.
                                            dic[index] = count[index];
                                        }
                                        else
                                        {
                                            dic[index] = 0;
                                        }

                                        //如果为True,代表单元格发生溢出格式化
                                        if (dic[index] > 0)
                                        {
                                            int i = index == 0 ? 0 : dic[index - 1];
                                            content.Append(ParseFontStyle(template.FontStyle, command));
                                            content.AppendLine("".PadLeft(i, ' ') + printContent_check);
                                        }
                                        else
                                        {
                                            int i = index == 0 ? 0 : dic[index - 1];

                                            content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                            content.Append("".PadLeft(i, ' '));


                                            int over_check = column.Length - printLength_check;

                                            content.Append(ParseFontStyle(template.FontStyle, command));
                                            content.Append(printContent_check);
                                            if (over_check > 0)
                                            {
                                                content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                                content.Append("".PadRight(over_check < 0 ? 0 : over_check, ' '));
                                            }
                                        }
                                    }
                                    else
                                    {

                                        string printContent = ReplaceArgs(column.DataMember, template.AllowNewLine, args1[entry], column.Length, column.AlignStyle, template.FontStyle, LineStyle.不填充);

                                        //计算字符长度
                                        var printLength = GetPrintStringLength(printContent, template.FontStyle);
                                        //计算剩余长度
                                        var over = column.Length - printLength;

                                        content.Append(ParseFontStyle(template.FontStyle, command));
                                        content.Append(printContent);
                                        if (over > 0)
                                        {
                                            content.Append(ParseFontStyle(FontStyle.正常字体, command));
                                            content.Append("".PadRight(over < 0 ? 0 : over, ' '));
                                        }
                                    }
                                    index++;
                                }
                                content.AppendLine("");
                            }

                            printerContent.Content = content;
                            printers.Add(printerContent);
                        }
                        ; break;
                    case RowFormat.Barcode:
                        {
                            // Barcode handling matches the text path, except that the alignment,
                            // label and height commands here come from the printer's own command
                            // set.
                            if (pobject.PrintBarcodeFlag == 1)
                            {
                                var template = JSON.Deserialize<BarcodeTemplate>(item.Template.ToString());

                                var args1 = new List<Dictionary<string, string>>();
                                if (args.Exists(x => x.Key == template.DataSourceKey))
                                {
                                    var temp = args.FindLast(x => x.Key == template.DataSourceKey);
                                    if (temp.DataType == DataType.List)
                                    {
                                        args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                    }
                                    else
                                    {
                                        var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                        args1.Add(dic);
                                    }
                                }

                                if (!args1.Any())
                                {
                                    args1.Add(new Dictionary<string, string>());
                                }

                                foreach (var args2 in args1)
                                {
                                    bool showLable = template.ShowLable;
                                    var lableContent = ReplaceArgs(template.LableContent, args2, MaxLength, template.AlignStyle, template.FontStyle, LineStyle.不填充);
                                    var content = ReplaceArgs(template.Content, args2, MaxLength, template.AlignStyle, template.FontStyle, LineStyle.不填充);

                                    //标签为空则以不显示
                                    if (string.IsNullOrEmpty(lableContent.Trim()))
                                    {
                                        lableContent = content.Trim();
                                    }

                                    if (!string.IsNullOrEmpty(content.Trim()))
                                    {
                                        if (this.IsNumber(content.Trim()))
                                        {
                                            PrintContent printContent = new PrintContent();
                                            printContent.Format = RowFormat.Barcode;

                                            StringBuilder printstring = new StringBuilder();

                                            printstring.Append(ParseFontStyle(template.FontStyle, command));

                                            switch (template.AlignStyle)
                                            {
                                                case AlignStyle.居左: printstring.Append(ParseEscPosCommand(command.AlignLeftCommand)); break;
                                                case AlignStyle.居中: printstring.Append(ParseEscPosCommand(command.AlignCenterCommand)); break;
                                                case AlignStyle.居右: printstring.Append(ParseEscPosCommand(command.AlignRightCommand)); break;
                                            }

                                            if (pobject.PrintBarcodeByImage == 1)
                                            {
                                                printstring.AppendLine("");
                                                printContent.BitmapFile = BuilderBarcode(content.Trim(), showLable, lableContent.Trim(), template.AlignStyle);
                                            }
                                            else
                                            {
                                                //标签打印指令
                                                printstring.Append(ParseEscPosCommand(command.BarcodeLabelLocation.Replace("n", showLable ? "2" : "0")));
                                                printstring.Append(ParseEscPosCommand(command.BarcodeHeightCommand.Replace("n", "100")));

                                                var num = Encoding.GetEncoding("GBK").GetBytes(content.Trim()).Length;

                                                //条码打印指令
                                                var temp_printString = this.ParseNumber2Code(content.Trim());
                                                // Replace acts on every 'm' and 'n' in the command
                                                // string, so the two placeholders must be the only
                                                // such letters in it. "m" is replaced first, and the
                                                // inserted "73" holds no 'n'.
                                                printstring.Append(ParseEscPosCommand(command.BarcodeCommand.Replace("m", "73").Replace("n", temp_printString.Item1.ToString())));
                                                printstring.AppendLine(temp_printString.Item2);
                                            }

                                            printContent.Content = printstring;
                                            printers.Add(printContent);
                                        }
                                    }
                                }
                            }
                        }
                        ; break;
                    case RowFormat.QRCode:
                        {
                            if (pobject.PrintQrcodeFlag == 1)
                            {
                                var template = JSON.Deserialize<QRCodeTemplate>(item.Template.ToString());

                                var args1 = new List<Dictionary<string, string>>();
                                if (args.Exists(x => x.Key == template.DataSourceKey))
                                {
                                    var temp = args.FindLast(x => x.Key == template.DataSourceKey);

                                    if (temp.DataType == DataType.List)
                                    {
                                        args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                    }
                                    else
                                    {
                                        var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                        args1.Add(dic);
                                    }
                                }
                                foreach (var args2 in args1)
                                {
                                    // The QR text follows the same placeholder rules as in the
                                    // text path: direct regex replacement with no wrapping or
                                    // padding.
                                    string content = template.Content;
                                    if (args2 != null)
                                    {
                                        foreach (var item1 in args2)
                                        {
                                            Regex regex = new Regex(item1.Key, RegexOptions.IgnoreCase);

                                            if (item1.Value != null)
                                            {
                                                content = regex.Replace(content, item1.Value.ToString());
                                            }
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(content.Trim()))
                                    {
                                        PrintContent printContent = new PrintContent();
                                        printContent.Format = RowFormat.QRCode;

                                        StringBuilder printstring = new StringBuilder();

                                        printstring.Append(ParseFontStyle(template.FontStyle, command));

                                        switch (template.AlignStyle)
                                        {
                                            case AlignStyle.居左: printstring.Append(ParseEscPosCommand(command.AlignLeftCommand)); break;
                                            case AlignStyle.居中: printstring.Append(ParseEscPosCommand(command.AlignCenterCommand)); break;
                                            case AlignStyle.居右: printstring.Append(ParseEscPosCommand(command.AlignRightCommand)); break;
                                        }

                                        if (pobject.PrintBarcodeByImage == 1)
                                        {
                                            printstring.AppendLine("");
                                            printContent.BitmapFile = BuilderQRCode(content, template.SizeMode);
                                        }
                                        else
                                        {
                                            var num = Encoding.GetEncoding("GBK").GetBytes(content.Trim()).Length + 3;
                                            printstring.Append(ParseEscPosCommand(command.QrcodeStoreData.Replace("n", num.ToString())));
                                            printstring.Append(content.Trim());
                                            printstring.Append(ParseEscPosCommand(command.QrcodeSize.Replace("n", "7")));
                                            printstring.Append(ParseEscPosCommand(command.QrcodeErrorCorrectionLevel.Replace("n", "49")));
                                            printstring.AppendLine(ParseEscPosCommand(command.QrcodePrint));
                                        }

                                        printContent.Content = printstring;
                                        printers.Add(printContent);
                                    }
                                }
                            }
                        }
                        ; break;
                    case RowFormat.Bitmap:
                        {
                            var template = JSON.Deserialize<BitmapTemplate>(item.Template.ToString());

                            var args1 = new List<Dictionary<string, string>>();
                            if (args.Exists(x => x.Key == template.DataSourceKey))
                            {
                                var temp = args.FindLast(x => x.Key == template.DataSourceKey);

                                if (temp.DataType == DataType.List)
                                {
                                    args1 = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                                }
                                else
                                {
                                    var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                                    args1.Add(dic);
                                }
                            }
                            foreach (var args2 in args1)
                            {
                                string content = string.Empty;
                                if (args2.ContainsKey(template.Content))
                                {
                                    content = args2[template.Content];
                                }

                                if (!string.IsNullOrEmpty(content)
                                    && File.Exists(content.Trim()))
                                {
                                    PrintContent printContent = new PrintContent();
                                    // The entry is tagged Bitmap here, while the text path tags
                                    // the same row QRCode, so consumers that branch on Format see
                                    // different tags from the two methods.
                                    printContent.Format = RowFormat.Bitmap;
                                    StringBuilder printstring = new StringBuilder();
                                    printstring.Append(ParseFontStyle(template.FontStyle, command));

                                    switch (template.AlignStyle)
                                    {
                                        case AlignStyle.居左: printstring.Append(ParseEscPosCommand(command.AlignLeftCommand)); break;
                                        case AlignStyle.居中: printstring.Append(ParseEscPosCommand(command.AlignCenterCommand)); break;
                                        case AlignStyle.居右: printstring.Append(ParseEscPosCommand(command.AlignRightCommand)); break;
                                    }

                                    // The line break after the style and alignment bytes puts the
                                    // raster on a fresh line. The raster itself lives only in
                                    // BitmapFile.
                                    printstring.AppendLine("");

                                    printContent.Content = printstring;

                                    // A failed decode skips the record after its style text was
                                    // built, so nothing for that record reaches printers.
                                    var bitmap = BitmapFactory.DecodeFile(content.Trim());
                                    if (bitmap == null)
                                    {
                                        continue;
                                    }

                                    printContent.BitmapFile = ConvertToBpp(bitmap);
                                    bitmap.Dispose();

                                    printers.Add(printContent);
                                }
                            }
                        }
                        ; break;
                }
            }

            //指定尾部空行
            for (int i = 0; i < footerLine; i++)
            {
                PrintContent printstring = new PrintContent();
                printstring.Format = RowFormat.Line;
                printstring.Content = new StringBuilder().AppendLine(" ");
                printstring.AlignStyle = AlignStyle.居左;
                printstring.FontStyle = FontStyle.正常字体;
                printstring.BitmapFile = string.Empty;
                printers.Add(printstring);
            }

            //打印钱柜翻页指令
            if (pobject.CutPager)//开启后进行切纸操作
            {
                PrintContent cutstring = new PrintContent();
                cutstring.Format = RowFormat.Line;
                // The cut command comes after the footer lines, so those blank lines precede the
                // cut in the output.
                cutstring.Content = new StringBuilder().Append(this.ParseEscPosCommand(command.CutPageCommand));
                printers.Add(cutstring);
            }

            // printers always contains the init entry here, so this final line break is always
            // added.
            if (printers.Count > 0)
            {
                PrintContent endstring = new PrintContent();
                endstring.Format = RowFormat.Line;
                endstring.Content = new StringBuilder().AppendLine("");
                printers.Add(endstring);
            }

            //打印蜂鸣器指令
            if (pobject.Beep)
            {
                // The beep comes last, after the cut and the final line break. The local named
                // cashbox holds the beep entry here.
                PrintContent cashbox = new PrintContent();
                cashbox.Format = RowFormat.Line;
                cashbox.Content = new StringBuilder().Append(this.ParseEscPosCommand(command.BeepCommand));
                printers.Add(cashbox);
            }

            // The returned list is built fresh on each call, and the template's rows are not
            // modified.
            return printers;
        }


        /// <summary>
        /// Restyles PrintContent entries built elsewhere for the printer. It adds init, feed,
        /// header lines, footer lines, cut, a final break and beep around them, and rewrites each
        /// entry's Content in place with font, alignment, barcode or raster commands. This overload
        /// adds no cash-drawer command. printContents must not be null, because it is not replaced.
        /// </summary>
        public List<PrintContent> Parse(PrinterObject pobject, List<PrintContent> printContents, int headerLine = 0, int footerLine = 0)
        {

            if (pobject == null)
            {
                pobject = new PrinterObject();
            }

            //初始化打印内容
            List<PrintContent> printers = new List<PrintContent>();

            //初始化打印指令
            EscPosCommand command = pobject.EscPosCommand;

            // Init goes first, as in the template path, so the printer is reset before any
            // restyled entry.
            PrintContent initstring = new PrintContent();
            initstring.Format = RowFormat.Line;
            initstring.Content = new StringBuilder().Append(this.ParseEscPosCommand(command.InitCommand));
            printers.Add(initstring);

            //打印走纸指令
            if (pobject.FeedBackRow > 0)
            {
                PrintContent feedback = new PrintContent();
                feedback.Format = RowFormat.Line;
                StringBuilder content = new StringBuilder();
                for (int i = pobject.FeedBackRow; i > 0; i--)//走纸机制,主要是把纸往前移几行
                {
                    content.Append(this.ParseEscPosCommand(command.FeedBackCommand.Replace('n', '1')));
                }
                feedback.Content = content;
                printers.Add(feedback);
            }

            //指定头部空行
            for (int i = 0; i < headerLine; i++)
            {
                PrintContent printstring = new PrintContent();
                printstring.Format = RowFormat.Line;
                printstring.Content = new StringBuilder().AppendLine("");
                printstring.AlignStyle = AlignStyle.居左;
                printstring.FontStyle = FontStyle.正常字体;
                printstring.BitmapFile = string.Empty;
                printers.Add(printstring);
            }

            //循环打印内容
            foreach (var item in printContents)
            {
                RowFormat rowFormat = item.Format;
                switch (rowFormat)
                {
                    case RowFormat.None:
                    case RowFormat.Line:
                    case RowFormat.Column:
                    case RowFormat.Grid:
                        {
                            StringBuilder printstring = new StringBuilder();
                            // The entry passed in is modified and reused, so after the call the
                            // caller's own PrintContent objects hold command-prefixed text.
                            printstring.Append(ParseFontStyle(item.FontStyle, command));

                            // Text rows print as they are; only a Grid row adds no trailing line
                            // break.
                            if (item.Format == RowFormat.Grid)
                            {
                                // Grid content built by the template paths already ends with a
                                // line break after its last record or its header.
                                printstring.Append(item.Content.ToString());
                            }
                            else
                            {
                                printstring.AppendLine(item.Content.ToString());
                            }
                            item.Content = printstring;
                            printers.Add(item);
                        }
                        break;
                    case RowFormat.Barcode:
                        {
                            // A barcode entry is dropped unless PrintBarcodeFlag is 1, and it is
                            // not checked for digits-only content. The label is always shown, with
                            // the content as its text.
                            if (pobject.PrintBarcodeFlag == 1)
                            {
                                StringBuilder printstring = new StringBuilder();
                                PrintContent printContent = new PrintContent();
                                printContent.Format = RowFormat.Barcode;

                                printstring.Append(ParseFontStyle(item.FontStyle, command));

                                switch (item.AlignStyle)
                                {
                                    case AlignStyle.居左: printstring.Append(ParseEscPosCommand(command.AlignLeftCommand)); break;
                                    case AlignStyle.居中: printstring.Append(ParseEscPosCommand(command.AlignCenterCommand)); break;
                                    case AlignStyle.居右: printstring.Append(ParseEscPosCommand(command.AlignRightCommand)); break;
                                }

                                if (pobject.PrintBarcodeByImage == 1)
                                {
                                    printstring.AppendLine("");
                                    // The barcode image is stored on the incoming item, and that
                                    // item is what the list receives.
                                    item.BitmapFile = BuilderBarcode(item.Content.ToString().Trim(), showLabel: true, lableContent: item.Content.ToString().Trim(), align: item.AlignStyle);
                                }
                                else
                                {
                                    //标签打印指令
                                    printstring.Append(ParseEscPosCommand(command.BarcodeLabelLocation.Replace("n", "2")));
                                    printstring.Append(ParseEscPosCommand(command.BarcodeHeightCommand.Replace("n", "100")));

                                    var num = Encoding.GetEncoding("GBK").GetBytes(item.Content.ToString().Trim()).Length;

                                    //条码打印指令
                                    var temp_printString = this.ParseNumber2Code(item.Content.ToString().Trim());

                                    // A non-digit character inside a pair makes Convert.ToByte in
                                    // ParseNumber2Code throw, and the exception leaves this
                                    // method. A single leading character of an odd-length value
                                    // goes into set B without a digit check.
                                    printstring.Append(ParseEscPosCommand(command.BarcodeCommand.Replace("m", "73").Replace("n", temp_printString.Item1.ToString())));
                                    printstring.AppendLine(temp_printString.Item2);
                                }

                                item.Content = printstring;
                                printers.Add(item);
                            }
                        }
                        ; break;
                    case RowFormat.QRCode:
                        {
                            // A QR entry is kept even when QR printing is off, with empty content.
                            StringBuilder printstring = new StringBuilder();

                            if (pobject.PrintQrcodeFlag == 1)
                            {
                                printstring.Append(ParseFontStyle(item.FontStyle, command));

                                switch (item.AlignStyle)
                                {
                                    case AlignStyle.居左: printstring.Append(ParseEscPosCommand(command.AlignLeftCommand)); break;
                                    case AlignStyle.居中: printstring.Append(ParseEscPosCommand(command.AlignCenterCommand)); break;
                                    case AlignStyle.居右: printstring.Append(ParseEscPosCommand(command.AlignRightCommand)); break;
                                }

                                if (pobject.PrintBarcodeByImage == 1)
                                {
                                    printstring.AppendLine("");
                                    // Prebuilt entries carry no size mode, so QR images here
                                    // always use the 默认 size, 160 pixels.
                                    item.BitmapFile = BuilderQRCode(item.Content.ToString(), QRCodeSizeMode.默认);
                                }
                                else
                                {
                                    var num = Encoding.GetEncoding("GBK").GetBytes(item.Content.ToString().Trim()).Length + 3;
                                    printstring.Append(ParseEscPosCommand(command.QrcodeStoreData.Replace("n", num.ToString())));
                                    printstring.Append(item.Content.ToString().Trim());
                                    printstring.Append(ParseEscPosCommand(command.QrcodeSize.Replace("n", "7")));
                                    printstring.Append(ParseEscPosCommand(command.QrcodeErrorCorrectionLevel.Replace("n", "49")));
                                    printstring.AppendLine(ParseEscPosCommand(command.QrcodePrint));
                                }
                            }

                            item.Content = printstring;
                            printers.Add(item);
                        }
                        ; break;
                    case RowFormat.Bitmap:
                        {
                            StringBuilder printstring = new StringBuilder();

                            // Bitmap entries are kept only in image mode. BitmapFile comes in as a
                            // file path and goes out as a Base64 raster, and they are always
                            // centred.
                            if (pobject.PrintBarcodeByImage == 1)
                            {
                                printstring.Append(ParseFontStyle(item.FontStyle, command));

                                printstring.Append(ParseEscPosCommand(command.AlignCenterCommand));
                                printstring.AppendLine("");

                                // BitmapFile is read as a file path here, so a null BitmapFile
                                // throws on Trim.
                                var bitmap = BitmapFactory.DecodeFile(item.BitmapFile.Trim());
                                if (bitmap == null)
                                {
                                    // break leaves the switch, so an entry whose file cannot be
                                    // decoded is left out of the list.
                                    break;
                                }

                                item.BitmapFile = ConvertToBpp(bitmap);
                                bitmap.Dispose();

                                item.Content = printstring;
                                printers.Add(item);
                            }
                        }
                        ; break;
                }
            }

            //指定尾部空行
            for (int i = 0; i < footerLine; i++)
            {
                PrintContent printstring = new PrintContent();
                printstring.Format = RowFormat.Line;
                printstring.Content = new StringBuilder().AppendLine(" ");
                printstring.AlignStyle = AlignStyle.居左;
                printstring.FontStyle = FontStyle.正常字体;
                printstring.BitmapFile = string.Empty;
                printers.Add(printstring);
            }

            //打印钱柜翻页指令
            if (pobject.CutPager)//开启后进行切纸操作
            {
                PrintContent cutstring = new PrintContent();
                cutstring.Format = RowFormat.Line;
                cutstring.Content = new StringBuilder().Append(this.ParseEscPosCommand(command.CutPageCommand));
                printers.Add(cutstring);
            }

            if (printers.Count > 0)
            {
                PrintContent endstring = new PrintContent();
                endstring.Format = RowFormat.Line;
                endstring.Content = new StringBuilder().AppendLine("");
                printers.Add(endstring);
            }

            //打印蜂鸣器指令
            if (pobject.Beep)
            {
                PrintContent cashbox = new PrintContent();
                cashbox.Format = RowFormat.Line;
                cashbox.Content = new StringBuilder().Append(this.ParseEscPosCommand(command.BeepCommand));
                printers.Add(cashbox);
            }

            return printers;
        }


        /// <summary>
        /// This is the plain-text version of Parse over prebuilt contents. It omits the init, feed,
        /// cut and beep commands, and in image mode its QR branch adds no line break.
        /// </summary>
        public List<PrintContent> Parse2TextContent2(PrinterObject pobject, List<PrintContent> printContents, int headerLine = 0, int footerLine = 0)
        {

            // A null pobject is replaced as in Parse. Only layout text is produced, because every
            // command in the local set below is empty.
            if (pobject == null)
            {
                pobject = new PrinterObject();
            }

            //初始化打印内容
            List<PrintContent> printers = new List<PrintContent>();


            EscPosCommand command = new EscPosCommand()
            {
                InitCommand = string.Empty,
                NormalCommand = string.Empty,
                DoubleWidthCommand = string.Empty,
                DoubleHeightCommand = string.Empty,
                DoubleWidthHeightCommand = string.Empty,

                CutPageCommand = string.Empty,
                CashboxCommand = string.Empty,
                AlignLeftCommand = string.Empty,
                AlignCenterCommand = string.Empty,
                AlignRightCommand = string.Empty,

                FeedBackCommand = string.Empty,
                BeepCommand = string.Empty
            };


            //指定头部空行
            for (int i = 0; i < headerLine; i++)
            {
                PrintContent printstring = new PrintContent();
                printstring.Format = RowFormat.Line;
                printstring.Content = new StringBuilder().AppendLine("");
                printstring.AlignStyle = AlignStyle.居左;
                printstring.FontStyle = FontStyle.正常字体;
                printstring.BitmapFile = string.Empty;
                printers.Add(printstring);
            }

            //循环打印内容
            foreach (var item in printContents)
            {
                RowFormat rowFormat = item.Format;
                switch (rowFormat)
                {
                    case RowFormat.None:
                    case RowFormat.Line:
                    case RowFormat.Column:
                    case RowFormat.Grid:
                        {
                            StringBuilder printstring = new StringBuilder();
                            printstring.Append(ParseFontStyle(item.FontStyle, command));

                            if (item.Format == RowFormat.Grid)
                            {
                                printstring.Append(item.Content.ToString());
                            }
                            else
                            {
                                printstring.AppendLine(item.Content.ToString());
                            }
                            // As in Parse, the caller's entries are changed in place and reused.
                            item.Content = printstring;
                            printers.Add(item);
                        }
                        break;
                    case RowFormat.Barcode:
                        {
                            if (pobject.PrintBarcodeFlag == 1)
                            {
                                StringBuilder printstring = new StringBuilder();
                                PrintContent printContent = new PrintContent();
                                printContent.Format = RowFormat.Barcode;

                                printstring.Append(ParseFontStyle(item.FontStyle, command));

                                switch (item.AlignStyle)
                                {
                                    case AlignStyle.居左: printstring.Append(ParseEscPosCommand(command.AlignLeftCommand)); break;
                                    case AlignStyle.居中: printstring.Append(ParseEscPosCommand(command.AlignCenterCommand)); break;
                                    case AlignStyle.居右: printstring.Append(ParseEscPosCommand(command.AlignRightCommand)); break;
                                }

                                if (pobject.PrintBarcodeByImage == 1)
                                {
                                    printstring.AppendLine("");
                                    item.BitmapFile = BuilderBarcode(item.Content.ToString().Trim(), showLabel: true, lableContent: item.Content.ToString().Trim(), align: item.AlignStyle);
                                }
                                else
                                {
                                    //标签打印指令
                                    printstring.Append(ParseEscPosCommand(command.BarcodeLabelLocation.Replace("n", "2")));
                                    printstring.Append(ParseEscPosCommand(command.BarcodeHeightCommand.Replace("n", "100")));

                                    var num = Encoding.GetEncoding("GBK").GetBytes(item.Content.ToString().Trim()).Length;

                                    //条码打印指令
                                    var temp_printString = this.ParseNumber2Code(item.Content.ToString().Trim());

                                    printstring.Append(ParseEscPosCommand(command.BarcodeCommand.Replace("m", "73").Replace("n", temp_printString.Item1.ToString())));
                                    printstring.AppendLine(temp_printString.Item2);
                                }

                                item.Content = printstring;
                                printers.Add(item);
                            }
                        }
                        ; break;
                    case RowFormat.QRCode:
                        {
                            StringBuilder printstring = new StringBuilder();

                            if (pobject.PrintQrcodeFlag == 1)
                            {
                                printstring.Append(ParseFontStyle(item.FontStyle, command));

                                switch (item.AlignStyle)
                                {
                                    case AlignStyle.居左: printstring.Append(ParseEscPosCommand(command.AlignLeftCommand)); break;
                                    case AlignStyle.居中: printstring.Append(ParseEscPosCommand(command.AlignCenterCommand)); break;
                                    case AlignStyle.居右: printstring.Append(ParseEscPosCommand(command.AlignRightCommand)); break;
                                }

                                if (pobject.PrintBarcodeByImage == 1)
                                {
                                    // The QR image goes into BitmapFile, and Content keeps only
                                    // the empty style prefix.
                                    item.BitmapFile = BuilderQRCode(item.Content.ToString(), QRCodeSizeMode.默认);
                                }
                                else
                                {
                                    var num = Encoding.GetEncoding("GBK").GetBytes(item.Content.ToString().Trim()).Length + 3;
                                    printstring.Append(ParseEscPosCommand(command.QrcodeStoreData.Replace("n", num.ToString())));
                                    printstring.Append(item.Content.ToString().Trim());
                                    printstring.Append(ParseEscPosCommand(command.QrcodeSize.Replace("n", "7")));
                                    printstring.Append(ParseEscPosCommand(command.QrcodeErrorCorrectionLevel.Replace("n", "49")));
                                    printstring.AppendLine(ParseEscPosCommand(command.QrcodePrint));
                                }
                            }

                            item.Content = printstring;
                            printers.Add(item);
                        }
                        ; break;
                    case RowFormat.Bitmap:
                        {
                            StringBuilder printstring = new StringBuilder();

                            if (pobject.PrintBarcodeByImage == 1)
                            {
                                printstring.Append(ParseFontStyle(item.FontStyle, command));

                                printstring.Append(ParseEscPosCommand(command.AlignCenterCommand));

                                // Bitmap entries are dropped outside image mode, as in Parse. In
                                // image mode a file that cannot be decoded is dropped too.
                                var bitmap = BitmapFactory.DecodeFile(item.BitmapFile.Trim());
                                if (bitmap == null)
                                {
                                    break;
                                }

                                item.BitmapFile = ConvertToBpp(bitmap);
                                bitmap.Dispose();

                                item.Content = printstring;
                                printers.Add(item);
                            }
                        }
                        ; break;
                }
            }

            //指定尾部空行
            for (int i = 0; i < footerLine; i++)
            {
                PrintContent printstring = new PrintContent();
                printstring.Format = RowFormat.Line;
                printstring.Content = new StringBuilder().AppendLine(" ");
                printstring.AlignStyle = AlignStyle.居左;
                printstring.FontStyle = FontStyle.正常字体;
                printstring.BitmapFile = string.Empty;
                printers.Add(printstring);
            }

            // The list holds only the header lines, the restyled entries and the footer lines.
            return printers;
        }

        /// <summary>
        /// 判断是否纯数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool IsNumber(string str)
        {
            // Null or empty input is not a number, so a blank barcode value is never printed.
            if (str == null || str.Length == 0)
                return false;

            // Digits are checked on the ASCII encoding of the string, one byte per character.
            ASCIIEncoding ascii = new ASCIIEncoding();
            byte[] bytestr = ascii.GetBytes(str);
            foreach (byte c in bytestr)
            {
                // Only ASCII '0'–'9' pass. ASCIIEncoding turns non-ASCII characters into '?',
                // which is rejected, so full-width digits fail.
                if (c < 48 || c > 57)
                {
                    return false;
                }
            }
            // true is returned only when every character is '0' through '9'. Signs, spaces and
            // decimal points all fail.
            return true;
        }

        /// <summary>
        /// 单独打印钱柜指令
        /// </summary>
        /// <param name="pobject"></param>
        /// <returns></returns>
        public PrintContent OpenCashbox(PrinterObject pobject)
        {
            // Init is sent before the command, so the pulse works without a prior print job.
            // pobject must not be null.
            EscPosCommand command = pobject.EscPosCommand;

            // Both commands go into one Line entry, init first, so the entry can be sent on its
            // own.
            PrintContent content = new PrintContent() { Format = RowFormat.Line };

            var top = new StringBuilder();
            top.Append(this.ParseEscPosCommand(command.InitCommand));
            top.Append(this.ParseEscPosCommand(command.CashboxCommand));

            content.Content = top;

            return content;
        }

        /// <summary>
        /// 单独打印切纸指令
        /// </summary>
        /// <param name="pobject"></param>
        /// <returns></returns>
        public PrintContent CutPager(PrinterObject pobject)
        {
            // As in OpenCashbox, pobject must not be null, and the entry carries init followed by
            // the cut command.
            EscPosCommand command = pobject.EscPosCommand;

            PrintContent content = new PrintContent() { Format = RowFormat.Line };

            var top = new StringBuilder();
            top.Append(this.ParseEscPosCommand(command.InitCommand));
            top.Append(this.ParseEscPosCommand(command.CutPageCommand));

            content.Content = top;

            return content;
        }






        /// <summary>
        /// Encodes text as a QR code with ZXing into an ARGB bitmap, then converts it through
        /// ConvertToBpp to the Base64 raster stored in BitmapFile. The size mode 大图 gives 200
        /// pixels, 小图 gives 120, and any other value gives 160. The character set is UTF-8, while
        /// the command path sends the same text as GBK.
        /// </summary>
        private string BuilderQRCode(string content, QRCodeSizeMode size)
        {
            // Only an exact empty string returns null. Whitespace-only content still goes to the
            // encoder, and an encoding failure returns an empty string.
            if (content == string.Empty)
            {
                return null;
            }

            try
            {
                EncodingOptions options = null;
                var barImage = new ZXing.BarcodeWriter<PixelData>();
                // 设置输出参数
                barImage.Renderer = new PixelDataRenderer();
                // The 8x8 size is replaced by the switch below in every case, because the default
                // branch also sets 160.
                options = new QrCodeEncodingOptions
                {
                    DisableECI = true,
                    CharacterSet = "UTF-8",
                    Width = 8,
                    Height = 8,
                    Margin = 0
                };

                switch (size)
                {
                    case QRCodeSizeMode.大图: options.Width = 200; options.Height = 200; break;
                    case QRCodeSizeMode.小图: options.Width = 120; options.Height = 120; break;
                    case QRCodeSizeMode.默认:
                    default: options.Width = 160; options.Height = 160; break;
                }

                // 生成二维码
                barImage.Format = ZXing.BarcodeFormat.QR_CODE;
                barImage.Options = options;
                // Write throws when the text cannot be encoded, for example when it is too long
                // for a QR symbol. The catch below then logs the error and returns an empty
                // string.
                var writeResult = barImage.Write(content);


                // The bitmap takes its size from the render result rather than from the options,
                // so the raster matches whatever ZXing produced.
                Bitmap bitmap = Bitmap.CreateBitmap(writeResult.Width, writeResult.Height, Bitmap.Config.Argb8888);
                // The PixelDataRenderer output is copied straight into an ARGB_8888 bitmap, so the
                // buffer must hold 4 bytes per pixel in the order the bitmap expects.
                bitmap.CopyPixelsFromBuffer(ByteBuffer.Wrap(writeResult.Pixels));

                var path = ConvertToBpp(bitmap);
                bitmap.Dispose();

                return path;
            }
            catch (System.Exception ex)
            {
                LogUtil.Error("打印图片失败！", ex);
            }
            // An empty string means encoding or conversion failed, while null means the content
            // was empty. Callers store either one in BitmapFile.
            return string.Empty;
        }
        /// <summary>
        /// Renders content as a CODE_128 barcode into a bitmap 150 by 50 pixels with a margin of 2,
        /// then converts it to the Base64 raster from ConvertToBpp.
        /// </summary>
        private string BuilderBarcode(string content, bool showLabel, string lableContent, AlignStyle align)
        {
            var writer = new ZXing.BarcodeWriter<PixelData>();
            //输出为image的設定,預設為binary
            writer.Renderer = new PixelDataRenderer();
            //選擇要encode的格式
            writer.Format = BarcodeFormat.CODE_128;
            //設定image的寬,高及邊距等，留邊多出image
            writer.Options = new ZXing.Common.EncodingOptions { Width = 150, Height = 50, Margin = 2, };

            try
            {
                // ZXing's one-dimensional writer makes the image wider than the requested 150
                // pixels when the code needs more, so long values give wider rasters.
                var writeResult = writer.Write(content);

                Bitmap bitmap = Bitmap.CreateBitmap(writeResult.Width, writeResult.Height, Bitmap.Config.Argb8888);
                // The PixelDataRenderer output is copied straight into the bitmap, as in
                // BuilderQRCode.
                bitmap.CopyPixelsFromBuffer(ByteBuffer.Wrap(writeResult.Pixels));

                var path = ConvertToBpp(bitmap);
                bitmap.Dispose();

                return path;
            }
            catch (System.Exception ex)
            {
                // Failures are logged and an empty string is returned. Callers then hold an empty
                // BitmapFile rather than an exception.
                LogUtil.Error("打印图片失败！", ex);
            }


            return string.Empty;
        }

        /// <summary>
        /// Returns 1 for a dark pixel and 0 for a light one or for a point outside the bitmap.
        /// ConvertToBpp calls it once per bit of the raster.
        /// </summary>
        private static byte px2Byte(int x, int y, Bitmap bit)
        {
            // Coordinates past the image edge count as white (0). This lets ConvertToBpp pad the
            // last 24-row band without a bounds check.
            if (x < bit.Width && y < bit.Height)
            {
                byte result;
                // GetPixel returns a packed ARGB int. Masking before each shift keeps the alpha
                // byte and the sign bit out of the colour values.
                int pixel = bit.GetPixel(x, y);
                int red = (pixel & 0xff0000) >> 16;
                int green = (pixel & 0xff00) >> 8;
                int blue = pixel & 0xff;
                // A pixel becomes a printed dot (1) when its luminance is below mid-grey 128.
                // Alpha is ignored because the mask keeps only the RGB bytes.
                if (RGB2Gray(red, green, blue) < 128)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
                return result;
            }
            return 0;
        }
        /// <summary>
        /// The result is truncated toward zero, so channel values in 0..255 give a grey value in
        /// 0..255. White gives 255, which px2Byte turns into no dot.
        /// </summary>
        private static int RGB2Gray(int r, int g, int b)
        {
            // These are the BT.601 luma weights, and they sum to 1.0. Example: pure red 255 gives
            // 76, which is dark enough to print.
            return (int)(0.299 * r + 0.587 * g + 0.114 * b);//灰度值公式
        }

        /// <summary>
        /// Converts a bitmap into printer raster bytes: a line-spacing command, then one bit-image
        /// command per 24-pixel band, each band followed by a line feed. Dark pixels, as judged by
        /// px2Byte, become dots. The bitmap is only read here, and the caller disposes of it.
        /// </summary>
        private string ConvertToBpp(Bitmap bmp)
        {
            int width = bmp.Width;
            int height = bmp.Height;
            // The buffer is sized at width*height/8 plus 1000 bytes, or at the bytes the bands
            // need when that is larger. Each 24-row band writes 5 header bytes, 3 bytes per column
            // and 1 line feed. Example: 160x160 gives 7 bands of 160*3+6 = 486 bytes, 3405 bytes
            // in all against a buffer of 4200.
            byte[] data = new byte[Math.Max(width * height / 8 + 1000, 3 + (height + 23) / 24 * (width * 3 + 6))];
            // k is the write cursor into data and ends at the number of bytes written. Bytes after
            // it stay zero.
            int k = 0;
            //设置行距为0的指令 ESC 3 0
            data[k++] = 0x1B;
            data[k++] = 0x33;
            data[k++] = 0x00;

            // The loop runs once per 24-pixel band, and the float division rounds a partial band
            // up. Example: height 160 gives 160/24f = 6.67, so j runs 0..6 and the seventh band's
            // rows past 159 read as white through px2Byte.
            for (int j = 0; j < height / 24f; j++)
            {
                //设置打印格式 ESC * m nL nH
                data[k++] = 0x1B;
                data[k++] = 0x2A;
                // Mode 33 is the 24-dot double-density bit image, which is why each column takes
                // three bytes (m = 0..2) of eight vertical pixels.
                data[k++] = 33;

                //nL 为宽度 nH为（int)(width / 256))
                data[k++] = (byte)(width % 256);
                // nL and nH give the width as two bytes, low byte first. Example: width 384 gives
                // 128 and 1.
                data[k++] = (byte)(width / 256);
                // Each column i adds three bytes to the band, covering rows j*24 through j*24+23
                // from top to bottom.
                for (int i = 0; i < width; i++)
                {
                    //一次打印八个像素
                    for (int m = 0; m < 3; m++)
                    {
                        //看每一组24个数据里面是否有有黑色的像素
                        for (int n = 0; n < 8; n++)
                        {
                            byte tmp = px2Byte(i, j * 24 + m * 8 + n, bmp);
                            // Each pass of n folds the pixel value into data[k]; the expression
                            // adds data[k] to itself plus tmp, so the byte's final value depends
                            // on every earlier bit in the group.
                            data[k] += (byte)(data[k] + tmp);
                        }
                        // k advances once per 8 pixels, after the inner loop has folded them into
                        // data[k].
                        k++;
                    }
                }
                // A line feed ends each band so that the next band is printed below it.
                data[k++] = 0x0A;//换行
            }
            // The result is Base64 of the whole buffer, trailing unused zero bytes included.
            // Callers store it in BitmapFile in place of a file path.
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Substitutes the record's values into content, then lays the result out to maxLength.
        /// With fullLine true the text stays one piece; otherwise it is split wherever its running
        /// printed width reaches a multiple of maxLength. Each piece is padded with the line-style
        /// character according to alignStyle, the pieces are joined with NewLine, and an empty
        /// result becomes a full fill line. The grid cell layout is what calls this overload.
        /// </summary>
        public string ReplaceArgs(string content, bool fullLine, Dictionary<string, string> args, int maxLength, AlignStyle alignStyle, FontStyle fontStyle, LineStyle lineStyle)
        {
            // A null dictionary leaves every placeholder in content as written.
            if (args == null)
            {
                args = new Dictionary<string, string>();
            }

            // content must not be null, because Regex.Replace or the width scan would throw on it.
            foreach (var item in args)
            {
                // Every key is compiled as a case-insensitive regular expression, so keys that
                // hold regex metacharacters match as patterns, not literal text. Keys are applied
                // in dictionary order, so a later key can rewrite text inserted by an earlier one.
                Regex regex = new Regex(item.Key, RegexOptions.IgnoreCase);

                // Keys with a null value are skipped, so their placeholders stay in the output.
                if (item.Value != null)
                {
                    content = regex.Replace(content, item.Value.ToString());
                }
            }
            //判断是否大于一行的长度
            var off_len = GetPrintStringLength(content, fullLine, maxLength, fontStyle);

            //拆分为多行打印
            List<string> results = off_len.Item2;

            // maxLength must not be zero when fullLine is false, because the split test takes the
            // printed width modulo maxLength.
            string context = string.Empty;

            for (int i = 0; i < results.Count; i++)
            {
                var over_str = results[i];
                // Each piece is measured on its own, so its padding depends only on that piece's
                // width.
                var printlength = GetPrintStringLength(over_str, fontStyle);

                var index = 0;

                // index is 2 for 正常字体 and 倍高字体, and 4 for 倍宽字体 and 倍宽倍高. The gap is divided by it
                // because one fill character takes index/2 columns in that font.
                switch (fontStyle)
                {
                    case FontStyle.正常字体:
                    case FontStyle.倍高字体:
                        index = 2;
                        break;
                    case FontStyle.倍宽字体:
                    case FontStyle.倍宽倍高:
                        index = 4;
                        break;
                    default:
                        index = 2;
                        break;
                }

                var count = 0;

                var seq = ParseLineType(lineStyle);

                switch (alignStyle)
                {
                    case AlignStyle.居左:
                        // This overload divides before multiplying, so an odd gap loses one
                        // column. Example: a gap of 5 in a normal font gives (5/2)*2 = 4. The
                        // four-argument ReplaceArgs multiplies first and keeps 5.
                        count = ((maxLength - printlength) / index) * 2;
                        context = context + over_str + "".PadRight(count < 0 ? 0 : count, Convert.ToChar(seq));
                        break;
                    case AlignStyle.居中:
                        // Centre alignment puts count fill characters on each side. Example:
                        // maxLength 10 and a piece 4 wide in normal font give a gap of 6, so 3 +
                        // text + 3, which fills the row exactly.
                        count = ((maxLength - printlength) / index);
                        context = context + "".PadLeft(count < 0 ? 0 : count, Convert.ToChar(seq)) + over_str + "".PadRight(count < 0 ? 0 : count, Convert.ToChar(seq));
                        break;
                    case AlignStyle.居右:
                        // Right alignment puts all the fill before the text. Example: maxLength 10
                        // and a piece 5 wide in normal font give (5/2)*2 = 4 fill characters, so
                        // the text ends one column short of the edge.
                        count = ((maxLength - printlength) / index) * 2;
                        context = context + "".PadLeft(count < 0 ? 0 : count, Convert.ToChar(seq)) + over_str;
                        break;
                }

                if ((i + 1) != results.Count)
                {
                    // NewLine goes only between pieces. The last piece never ends with a line
                    // break, so callers decide whether to add one.
                    context = context + System.Environment.NewLine;
                }
            }

            // context is empty only when the substituted content was empty, because every piece
            // holds at least one character.
            if (string.IsNullOrEmpty(context))//补位
            {
                var index = 0;
                switch (fontStyle)
                {
                    case FontStyle.正常字体:
                    case FontStyle.倍高字体:
                        index = 2;
                        break;
                    case FontStyle.倍宽字体:
                    case FontStyle.倍宽倍高:
                        index = 4;
                        break;
                    default:
                        index = 2;
                        break;
                }
                var seq = ParseLineType(lineStyle);
                // The same divide-first rounding applies here, so an odd maxLength gives one fill
                // character fewer than in the other overload.
                context = "".PadRight((maxLength / index) * 2, Convert.ToChar(seq));
            }

            return context;
        }

        /// <summary>
        /// 合并两个列模式的模板
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public List<string> MergeLineTemplate(LineTemplate left, LineTemplate right, List<VariableValue> args, EscPosCommand command)
        {
            // Renders two LineTemplates side by side. Each side takes its records from its own
            // DataSourceKey and is laid out by ReplaceArgsEx to that side's Length, and the two
            // line lists are joined row by row. args must not be null, because Exists is called on
            // it directly.
            List<Dictionary<string, string>> dic_left = new List<Dictionary<string, string>>();
            if (args.Exists(x => x.Key == left.DataSourceKey))
            {
                var temp = args.FindLast(x => x.Key == left.DataSourceKey);

                if (temp.DataType == DataType.List)
                {
                    dic_left = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                }
                else
                {
                    var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                    dic_left.Add(dic);
                }
            }
            // Each left line is padded to left.Length, so on rows where the left side has text,
            // the right text starts at that column.
            List<string> ls_left = this.ReplaceArgsEx(left.Content, dic_left, left.Length, left.AlignStyle, left.FontStyle, left.LineStyle);
            Dictionary<int, string> dic_left1 = new Dictionary<int, string>();
            for (int i = 0; i < ls_left.Count; i++)
            {
                dic_left1.Add(i, ls_left[i]);
            }


            List<Dictionary<string, string>> dic_right = new List<Dictionary<string, string>>();
            if (args.Exists(x => x.Key == right.DataSourceKey))
            {
                var temp = args.FindLast(x => x.Key == right.DataSourceKey);

                if (temp.DataType == DataType.List)
                {
                    dic_right = JSON.Deserialize<List<Dictionary<string, string>>>(temp.Value.ToString());
                }
                else
                {
                    var dic = JSON.Deserialize<Dictionary<string, string>>(temp.Value.ToString());
                    dic_right.Add(dic);
                }
            }
            List<string> ls_right = this.ReplaceArgsEx(right.Content, dic_right, right.Length, right.AlignStyle, right.FontStyle, right.LineStyle);
            Dictionary<int, string> dic_right1 = new Dictionary<int, string>();
            for (int i = 0; i < ls_right.Count; i++)
            {
                dic_right1.Add(i, ls_right[i]);
            }


            List<string> ls_final = new List<string>();

            // The shorter side is padded with empty strings at the top, so the bottom rows of both
            // columns line up. The empty cells have no width, which shifts the right column to the
            // left on those rows.
            var offset = ls_left.Count - ls_right.Count;

            if (offset > 0)
            {
                for (int i = 0; i < offset; i++)
                {
                    // Example: the left side renders 3 lines and the right 1, so offset is 2. The
                    // right list becomes "", "", R1, and the merged rows are L1, L2 and L3+R1.
                    ls_right.Insert(0, "");
                }
            }
            else
            {
                for (int i = 0; i < Math.Abs(offset); i++)
                {
                    ls_left.Insert(0, "");
                }
            }


            // After the padding both lists have the same length, so indexing ls_right with the
            // left counter stays in range.
            for (int i = 0; i < ls_left.Count; i++)
            {
                StringBuilder builder = new StringBuilder();

                // Only the left template's font command starts each merged row. The right text is
                // printed in the same font even when right.FontStyle is different.
                builder.Append(this.ParseFontStyle(left.FontStyle, command));

                builder.Append(ls_left[i]);
                builder.Append(ls_right[i]);

                ls_final.Add(builder.ToString());
            }

            // One string is returned per printed row, none with a trailing line break; callers add
            // the breaks.
            return ls_final;
        }

        /// <summary>
        /// 针对于多参结果返回字符串集合
        /// </summary>
        /// <param name="content"></param>
        /// <param name="maxLength"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public List<string> ReplaceArgsEx(string content, List<Dictionary<string, string>> args, int maxLength, AlignStyle alignStyle, FontStyle fontStyle, LineStyle lineStyle)
        {
            // Renders the template once per record with the six-argument ReplaceArgs and flattens
            // the results into one list of lines in record order. A record that wraps contributes
            // several lines.
            List<string> result = new List<string>();

            // The args list passed in is changed in place: an empty list gets one empty
            // dictionary, so the template still renders once with no substitutions.
            if (!args.Any())
            {
                args.Add(new Dictionary<string, string>());
            }

            foreach (var item in args)
            {
                string result1 = this.ReplaceArgs(content, item, maxLength, alignStyle, fontStyle, lineStyle);

                // Results that ReplaceArgs split across lines are broken back into separate rows.
                // Empty pieces are removed, so a blank continuation line does not become a row.
                if (result1.Contains(System.Environment.NewLine))
                {
                    //拆分
                    string[] results2 = result1.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    result.AddRange(results2);
                }
                else
                {
                    var seq = ParseLineType(lineStyle);
                    if (string.IsNullOrEmpty(result1))
                    {
                        // When the result is empty, a full row of the fill character is printed,
                        // so a column still keeps its width.
                        result1 = "".PadLeft(maxLength, Convert.ToChar(seq));
                    }
                    // A single-piece result is added as it is, already padded to maxLength by
                    // ReplaceArgs.
                    result.Add(result1);
                }
            }

            return result;
        }

        /// <summary>
        /// 替换参数
        /// </summary>
        /// <param name="content"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public string ReplaceArgs(string content, Dictionary<string, string> args, int maxLength, AlignStyle alignStyle, FontStyle fontStyle, LineStyle lineStyle)
        {
            // Substitutes the record's values into content and lays it out to maxLength. The text
            // is split into pieces of at least maxLength printed width, each piece is padded with
            // the line-style character according to alignStyle, and the pieces are joined with
            // NewLine. Line rows, Column sides, barcode values and grid header names all pass
            // through here.
            if (args == null)
            {
                args = new Dictionary<string, string>();
            }

            foreach (var item in args)
            {
                // A new Regex is built for each key on each call. A key that is not a valid
                // pattern, such as one with an unmatched '(', throws ArgumentException from the
                // Regex constructor.
                Regex regex = new Regex(item.Key, RegexOptions.IgnoreCase);

                if (item.Value != null)
                {
                    // Regex.Replace treats '$' in the replacement as a substitution token, so a
                    // value containing "$1" or "$$" is not inserted literally.
                    content = regex.Replace(content, item.Value.ToString());
                }
            }

            //判断是否大于一行的长度
            var off_len = this.GetPrintStringLength(content, maxLength, fontStyle);

            //拆分为多行打印
            List<string> results = off_len.Item2;


            string context = string.Empty;


            for (int i = 0; i < results.Count; i++)
            {
                var over_str = results[i];
                // A piece that reached maxLength has a zero or negative gap, and the count guards
                // below turn that into no padding.
                var printlength = GetPrintStringLength(over_str, fontStyle);

                var index = 0;

                switch (fontStyle)
                {
                    case FontStyle.正常字体:
                    case FontStyle.倍高字体:
                        index = 2;
                        break;
                    case FontStyle.倍宽字体:
                    case FontStyle.倍宽倍高:
                        index = 4;
                        break;
                    default:
                        index = 2;
                        break;
                }

                var count = 0;

                var seq = ParseLineType(lineStyle);

                switch (alignStyle)
                {
                    case AlignStyle.居左:
                        // Padding is scaled by 2/index, so under a double-width font (index 4)
                        // half as many fill characters are added. Each of them prints two columns
                        // wide. Example: maxLength 32 and printlength 10 in normal font give 22
                        // fill characters.
                        count = ((maxLength - printlength) * 2) / index;
                        context = context + over_str + "".PadRight(count < 0 ? 0 : count, Convert.ToChar(seq));
                        break;
                    case AlignStyle.居中:
                        // Centre alignment puts count characters on each side. Under a normal font
                        // that is only half of the gap per side, so the row is not filled to the
                        // full width. Example: maxLength 32 and width 10 give 5 + text + 5.
                        count = ((maxLength - printlength) / index);
                        // count = gap/index goes on each side. Example: maxLength 10 and a piece 4
                        // wide in normal font give 3 fill characters before and 3 after, 10
                        // columns in all. An odd gap leaves the row one column short.
                        context = context + "".PadLeft(count < 0 ? 0 : count, Convert.ToChar(seq)) + over_str + "".PadRight(count < 0 ? 0 : count, Convert.ToChar(seq));
                        break;
                    case AlignStyle.居右:
                        // Example: maxLength 10 and a piece 4 wide in normal font give (6*2)/2 = 6
                        // fill characters, then the text, which ends at column 10.
                        count = ((maxLength - printlength) * 2) / index;
                        context = context + "".PadLeft(count < 0 ? 0 : count, Convert.ToChar(seq)) + over_str;
                        break;
                }

                if ((i + 1) != results.Count)
                {
                    // NewLine goes only between pieces, never after the last one.
                    context = context + System.Environment.NewLine;
                }
            }

            // Content that becomes empty after substitution still yields a full line of the
            // line-style character. A divider template with no text therefore prints as a rule.
            if (string.IsNullOrEmpty(context))//补位
            {
                var index = 0;
                switch (fontStyle)
                {
                    case FontStyle.正常字体:
                    case FontStyle.倍高字体:
                        index = 2;
                        break;
                    case FontStyle.倍宽字体:
                    case FontStyle.倍宽倍高:
                        index = 4;
                        break;
                    default:
                        index = 2;
                        break;
                }
                var seq = ParseLineType(lineStyle);
                // The fill is maxLength*2/index characters. Example: 32 in double-width gives 16
                // characters.
                context = "".PadRight((maxLength * 2) / index, Convert.ToChar(seq));
            }

            return context;
        }

        /// <summary>
        /// Returns the printed width of str in columns. Characters in U+0391..U+FFE5 count as wide
        /// and all others as narrow, scaled by the font. str must not be null.
        /// </summary>
        private static int GetPrintStringLength(string str, FontStyle fontStyle)
        {
            //当前所占字符串长度
            int printStrLength = 0;

            //是否为汉字正则表达式
            string stactstr = @"^[\u0391-\uFFE5]+$";

            for (int i = 0; i < str.Length; i++)
            {
                // Each UTF-16 unit is tested alone. Both halves of a surrogate pair fall inside
                // the wide range, so a character outside the Basic Multilingual Plane counts 4 in
                // normal font. Greek letters and full-width forms count as wide, and ASCII counts
                // as narrow.
                if (Regex.IsMatch(str[i].ToString(), stactstr))
                {
                    //是：代表汉字，占两个长度
                    switch (fontStyle)
                    {
                        case FontStyle.正常字体:
                        case FontStyle.倍高字体:
                            // Under normal or double-height fonts a wide character takes 2 columns
                            // and a narrow one takes 1. Double-width styles double both, to 4 and
                            // 2.
                            printStrLength += 2;
                            break;
                        case FontStyle.倍宽字体:
                        case FontStyle.倍宽倍高:
                            printStrLength += 4;
                            break;
                        default:
                            printStrLength += 2;
                            break;
                    }
                }
                else
                {
                    //否：代表英文字符，占一个长度
                    switch (fontStyle)
                    {
                        case FontStyle.正常字体:
                        case FontStyle.倍高字体:
                            printStrLength += 1;
                            break;
                        case FontStyle.倍宽字体:
                        case FontStyle.倍宽倍高:
                            printStrLength += 2;
                            break;
                        default:
                            printStrLength += 1;
                            break;
                    }
                }
            }

            // Example: "A中" measures 1 + 2 = 3 in 正常字体 and 2 + 4 = 6 in 倍宽字体.
            return printStrLength;
        }

        /// <summary>
        /// Measures str like the two-argument overload and can split it into pieces. It returns the
        /// total width together with the pieces, and the seven-argument ReplaceArgs is its caller.
        /// </summary>
        private Tuple<int, List<string>> GetPrintStringLength(string str, bool fullLine, int maxLength, FontStyle fontStyle)
        {
            //当前所占字符串长度
            int printStrLength = 0;

            //结果集
            List<string> result = new List<string>();

            //拼接字符串
            string join = string.Empty;

            //是否为汉字正则表达式
            string stactstr = @"^[\u0391-\uFFE5]+$";

            for (int i = 0; i < str.Length; i++)
            {
                var temp = str[i].ToString();

                if (Regex.IsMatch(temp, stactstr))
                {
                    //是：代表汉字，占两个长度
                    switch (fontStyle)
                    {
                        case FontStyle.正常字体:
                        case FontStyle.倍高字体:
                            printStrLength += 2;
                            break;
                        case FontStyle.倍宽字体:
                        case FontStyle.倍宽倍高:
                            printStrLength += 4;
                            break;
                        default:
                            printStrLength += 2;
                            break;
                    }
                }
                else
                {
                    //否：代表英文字符，占一个长度
                    switch (fontStyle)
                    {
                        case FontStyle.正常字体:
                        case FontStyle.倍高字体:
                            printStrLength += 1;
                            break;
                        case FontStyle.倍宽字体:
                        case FontStyle.倍宽倍高:
                            printStrLength += 2;
                            break;
                        default:
                            printStrLength += 1;
                            break;
                    }
                }

                join += temp;

                // With fullLine set, nothing is split, so the whole string comes back as one
                // segment and Item1 is its full printed width.
                if (!fullLine)
                {
                    // Without fullLine, a segment closes whenever the running width is an exact
                    // multiple of maxLength. The total is never reset, so a wide character that
                    // steps over the boundary skips the split. Example: maxLength 4 with "ab中c"
                    // gives widths 1,2,4,5 and splits after "中".
                    if (printStrLength % maxLength == 0)
                    {
                        result.Add(join);
                        join = "";
                    }
                }
            }

            // A trailing partial segment is kept. An empty input returns an empty list, which
            // later leaves ReplaceArgs with an empty context to pad.
            if (!string.IsNullOrEmpty(join))
            {
                result.Add(join);
            }

            // Item1 is the width of the whole string, because the counter is never reset.
            return new Tuple<int, List<string>>(printStrLength, result);
        }


        /// <summary>
        /// Splitting overload used by the six-argument ReplaceArgs. It returns the width of the
        /// last piece together with the list of pieces.
        /// </summary>
        private Tuple<int, List<string>> GetPrintStringLength(string str, int maxLength, FontStyle fontStyle)
        {
            //当前所占字符串长度
            int printStrLength = 0;

            //结果集
            List<string> result = new List<string>();

            //拼接字符串
            string join = string.Empty;

            //是否为汉字正则表达式
            string stactstr = @"^[\u0391-\uFFE5]+$";

            for (int i = 0; i < str.Length; i++)
            {
                var temp = str[i].ToString();

                if (Regex.IsMatch(temp, stactstr))
                {
                    //是：代表汉字，占两个长度
                    switch (fontStyle)
                    {
                        case FontStyle.正常字体:
                        case FontStyle.倍高字体:
                            printStrLength += 2;
                            break;
                        case FontStyle.倍宽字体:
                        case FontStyle.倍宽倍高:
                            printStrLength += 4;
                            break;
                        default:
                            printStrLength += 2;
                            break;
                    }
                }
                else
                {
                    //否：代表英文字符，占一个长度
                    switch (fontStyle)
                    {
                        case FontStyle.正常字体:
                        case FontStyle.倍高字体:
                            printStrLength += 1;
                            break;
                        case FontStyle.倍宽字体:
                        case FontStyle.倍宽倍高:
                            printStrLength += 2;
                            break;
                        default:
                            printStrLength += 1;
                            break;
                    }
                }

                join += temp;

                // This overload resets the width at each split, so every segment is at least
                // maxLength wide, or more when a two-column character crosses the limit. Item1 is
                // only the width of the last segment.
                if (printStrLength >= maxLength)
                {
                    // Example showing how the two overloads differ: "abc中d" with maxLength 4 has
                    // widths 1, 2, 3, 5. Here it splits into "abc中" (width 5) and "d". The
                    // four-argument overload never reaches a multiple of 4 and keeps one piece.
                    result.Add(join);
                    join = "";
                    printStrLength = 0;
                }
            }

            if (!string.IsNullOrEmpty(join))
            {
                // The trailing piece is narrower than maxLength and is kept as the last line.
                result.Add(join);
            }

            return new Tuple<int, List<string>>(printStrLength, result);
        }


        #region
        /// <summary>
        /// 数字转换成编码
        /// </summary>
        /// <param name="content"></param>
        /// <returns>编码个数，结果</returns>
        private Tuple<int, string> ParseNumber2Code(string content)
        {
            // Packs a digit string for the printer's CODE128 command and returns the byte count
            // for the command's n parameter together with the packed text.
            StringBuilder builder = new StringBuilder();

            int num = 0;
            // Empty content returns a count of 0 and an empty string.
            if (content.Length > 0)
            {
                // An odd-length number sends its first digit on its own in Code 128 set B ("{B"
                // plus the digit, counted as 3 bytes). What remains is even, so set C can pack it
                // in pairs.
                if ((content.Length % 2) != 0)//奇数
                {
                    //单独编码一个个数字
                    string o = content.Substring(0, 1);
                    content = content.Remove(0, 1);
                    builder.Append("{B").Append(o);
                    // Example: "7" becomes "{B7" with num 3. Nothing remains after it, so no "{C"
                    // follows.
                    num += 3;
                }

                // A switch to set C ("{C", 2 bytes) is emitted only when at least two digits
                // remain. Example: "12345" becomes {B1 {C then 23 and 45, with num = 3+2+2 = 7.
                if (content.Length > 1)
                {
                    builder.Append("{C");
                    num += 2;
                }
                var bytelist = new List<byte>();
                while (content.Length > 1)//偶数
                {
                    //编码两个字符
                    string o = content.Substring(0, 2);

                    content = content.Remove(0, 2);
                    // Each digit pair goes in as one byte with its numeric value (00–99). Callers
                    // must pass digits only; IsNumber guards this in the template paths.
                    bytelist.Add(Convert.ToByte(o));

                    // Example: "1234" becomes "{C" followed by the bytes 12 and 34, with num 2 + 2
                    // = 4.
                    num += 1;
                }

                // The pair bytes are turned back into a string through GBK, so the later GBK
                // encoding for the printer restores them. num is the byte count the barcode
                // command's n parameter needs.
                builder.Append(System.Text.Encoding.GetEncoding("GBK").GetString(bytelist.ToArray()));
            }

            // Pair values 0..99 are all below 0x80, which GBK decodes to single ASCII characters,
            // so each pair becomes one character and one byte.
            return new Tuple<int, string>(num, builder.ToString());
        }

        /// <summary>
        /// Example: "27, 64" gives the bytes 27 and 64, returned as a two-character string. A null
        /// command throws, and a hex form such as "0x1B" makes Convert.ToByte throw
        /// FormatException.
        /// </summary>
        private string ParseEscPosCommand(string command)
        {
            // A command string is a comma-separated list of decimal byte values. Blank entries are
            // skipped, so an empty command becomes an empty string, and a value outside 0–255
            // throws.
            string[] strs = command.Split(',');
            List<byte> bytes = new List<byte>();
            foreach (var item in strs)
            {
                if (!string.IsNullOrEmpty(item.Trim()))
                {
                    // Spaces around each value are trimmed before parsing, so "27,64" and "27, 64"
                    // give the same bytes.
                    byte o1 = Convert.ToByte(item.Trim());
                    bytes.Add(o1);
                }
            }

            // Bytes are carried as a GBK-decoded string so they can be concatenated with text.
            // They only come back out unchanged if the same encoding is used when sending.
            return System.Text.Encoding.GetEncoding("GBK").GetString(bytes.ToArray());
        }

        private string ParseLineType(LineStyle lineStyle)
        {
            // Any LineStyle not listed below gives a space. Callers depend on the result being
            // exactly one character for Convert.ToChar.
            string seq = " ";
            switch (lineStyle)
            {
                case LineStyle.不填充: seq = " "; break;
                case LineStyle.中划线: seq = "-"; break;
                case LineStyle.双划线: seq = "="; break;
                case LineStyle.井号线: seq = "#"; break;
                case LineStyle.加号线: seq = "+"; break;
                case LineStyle.星号线: seq = "*"; break;
                case LineStyle.下划线: seq = "_"; break;
            }
            return seq;
        }

        /// <summary>
        /// Chooses the font command for a style. NormalCommand is parsed first as the default, so a
        /// style not listed here prints in normal font.
        /// </summary>
        private string ParseFontStyle(FontStyle fontStyle, EscPosCommand command)
        {
            //字体指令
            string ftc = this.ParseEscPosCommand(command.NormalCommand);
            switch (fontStyle)
            {
                case FontStyle.正常字体: ftc = this.ParseEscPosCommand(command.NormalCommand); break;
                case FontStyle.倍宽字体: ftc = this.ParseEscPosCommand(command.DoubleWidthCommand); break;
                case FontStyle.倍高字体: ftc = this.ParseEscPosCommand(command.DoubleHeightCommand); break;
                case FontStyle.倍宽倍高: ftc = this.ParseEscPosCommand(command.DoubleWidthHeightCommand); break;
            }

            // The text path passes a command set whose four font commands are empty, so there this
            // returns an empty string.
            return ftc;
        }
        #endregion

        #endregion
    }
}
