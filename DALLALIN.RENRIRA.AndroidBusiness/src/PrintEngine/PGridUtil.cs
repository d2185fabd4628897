/*
 * Lays template items out as a grid of printable rows. GetPrintGrid turns each value into text
 * with FormatValue and into a cell with CreateCell. It gathers cells for the current row until an
 * item asks for a new line or the next item would overflow the widest item's width. AddRows then
 * expands the gathered cells into one or more physical rows. Widths are measured with
 * GetStringLen, and Cut, Take and Pad handle truncation, wrapping and padding. rowCells and
 * rowWidth are the only state carried through the loop, and they are reset together at every
 * flush.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 把打印项排成打印表格：打印项依次排在同一行，遇到换行的打印项或排不下时结束该行；
/// 文本按打印项宽度（汉字占两个字符，倍宽字体占双倍）截取或折行，并按对齐方式补齐空格
/// </summary>
public class PGridUtil
{
    /// <summary>
    /// 生成打印表格
    /// </summary>
    /// <param name="listPrintItem">打印项模板</param>
    /// <param name="listValue">打印项的值（与模板一一对应）</param>
    /// <returns></returns>
    public PGrid GetPrintGrid(List<PrintItemTemplate> listPrintItem, List<object> listValue)
    {
        var grid = new PGrid();
        var rowCells = new List<Tuple<PCell, List<string>>>();
        // 行宽取最宽的打印项（整行打印项的宽度即纸宽），放不下的打印项移到下一行
        int pageWidth = listPrintItem.Count > 0 ? listPrintItem.Max(x => x.Width) : 0;
        int rowWidth = 0;
        for (int i = 0; i < listPrintItem.Count; i++)
        {
            var item = listPrintItem[i];
            // listValue is read by the same index as listPrintItem, so it needs at least as many
            // entries.
            var value = FormatValue(item, listValue[i]);
            // 空值且不打印空值的打印项不占位置，但它的换行仍然结束当前行
            if (!string.IsNullOrEmpty(value) || item.IsPrintEmpty)
            {
                // The overflow flush happens only when the row already has cells, so an item as
                // wide as the page still gets placed. Example: with a page width of 32, two items
                // of width 16 fill the row, and a third one starts a new row.
                if (rowCells.Count > 0 && rowWidth + item.Width > pageWidth)
                {
                    AddRows(grid, rowCells);
                    rowWidth = 0;
                }
                // A null value kept only because IsPrintEmpty is set becomes an empty string, so
                // it is still padded to its width.
                rowCells.Add(CreateCell(item, value ?? string.Empty));
                rowWidth += item.Width;
            }
            if (item.NewLine)
            {
                // AddRows does nothing on an empty list, so consecutive NewLine items add no blank
                // rows.
                AddRows(grid, rowCells);
                rowWidth = 0;
            }
        }
        // Flushes the cells left over after the last NewLine item.
        AddRows(grid, rowCells);
        return grid;
    }

    /// <summary>
    /// 值转文本：有格式化字符串时按格式输出，集合用逗号连接
    /// </summary>
    private static string FormatValue(PrintItemTemplate item, object value)
    {
        if (value == null)
        {
            return null;
        }
        // ValueFormat is checked first, so a formatted DateTime skips the fixed pattern below.
        // Strings are not IFormattable and pass through unchanged.
        if (!string.IsNullOrEmpty(item.ValueFormat) && value is IFormattable formattable)
        {
            return formattable.ToString(item.ValueFormat, null);
        }
        if (value is DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
        // Strings are enumerable, hence the exclusion. Elements are joined through their own
        // ToString.
        if (value is IEnumerable list && value is not string)
        {
            return string.Join(",", list.Cast<object>());
        }
        return value.ToString();
    }

    /// <summary>
    /// 生成单元格：文本单元格带上按宽度排好的各行文字
    /// </summary>
    private static Tuple<PCell, List<string>> CreateCell(PrintItemTemplate item, string value)
    {
        var cell = new PCell { Fst = item.FontSize, Hl = item.Align };
        switch (item.ItemType)
        {
            case PrintItemType.Image:
                cell.CellType = PCellType.Image;
                cell.Img = value;
                // Non-text cells carry no list of lines, and AddRows places such a cell only on
                // the first physical line.
                return new Tuple<PCell, List<string>>(cell, null);
            case PrintItemType.Barcode:
                cell.CellType = PCellType.BarCode;
                cell.Barcode = value;
                return new Tuple<PCell, List<string>>(cell, null);
            case PrintItemType.QrCode:
                cell.CellType = PCellType.QRCode;
                cell.QRCode = value;
                return new Tuple<PCell, List<string>>(cell, null);
            case PrintItemType.PrintEsc:
                cell.CellType = PCellType.PrintEsc;
                cell.Txt = value;
                return new Tuple<PCell, List<string>>(cell, null);
        }

        cell.CellType = PCellType.Text;
        // 倍宽字体每个字符占两个字符的宽度
        int times = item.FontSize == PrintItemFontSize.DoubleWidth || item.FontSize == PrintItemFontSize.DoubleHeightWidth ? 2 : 1;
        string title = string.IsNullOrEmpty(item.Title) ? string.Empty : item.Title + "：";
        string text = (item.Prefix ?? string.Empty) + value + (item.Suffix ?? string.Empty);
        // Widths count half-width columns. Example: Width 32 with DoubleWidth gives 16. A Width of
        // 0 makes the cell exactly as wide as its title plus text.
        int width = item.Width > 0 ? item.Width / times : (title + text).GetStringLen();

        if (item.ItemType == PrintItemType.SplitLineType)
        {
            char c = string.IsNullOrEmpty(value) ? '-' : value[0];
            // The line repeats the value's first character, or '-' when there is none. A character
            // measuring two columns fills half as many positions, so width 32 gives 16 copies.
            return new Tuple<PCell, List<string>>(cell, new List<string> { new string(c, width / Math.Max(c.ToString().GetStringLen(), 1)) });
        }

        // 两端对齐：名称靠左，值靠右
        if (item.Align == PrintItemAlign.Spacing && title.Length > 0 && (title + text).GetStringLen() <= width)
        {
            // Example: at width 20, a title and text measuring 14 together get 6 spaces between
            // them. If they do not fit, they go through Cut and Pad like other text.
            int space = width - (title + text).GetStringLen();
            return new Tuple<PCell, List<string>>(cell, new List<string> { title + new string(' ', space) + text });
        }

        // The title is cut or wrapped together with the value, so a narrow item can lose part of
        // its title.
        var lines = Cut(title + text, width, item.CutType);
        return new Tuple<PCell, List<string>>(cell, lines.Select(x => Pad(x, width, item.Align)).ToList());
    }

    /// <summary>
    /// 按宽度截取：向左切保留右边，向右切保留左边，省略号保留左边并加...，其它折成多行
    /// </summary>
    private static List<string> Cut(string text, int width, PrintItemCutType cutType)
    {
        if (width <= 0 || text.GetStringLen() <= width)
        {
            return new List<string> { text };
        }
        switch (cutType)
        {
            case PrintItemCutType.CutLeft:
                // CutLeft walks back from the end while the next character still fits. With width
                // 4 and "ABCDEF" it keeps "CDEF".
                int start = text.Length, len = 0;
                while (start > 0 && len + text[start - 1].ToString().GetStringLen() <= width)
                {
                    len += text[--start].ToString().GetStringLen();
                }
                return new List<string> { text.Substring(start) };
            case PrintItemCutType.CutRight:
                return new List<string> { Take(text, width) };
            case PrintItemCutType.ShowOmit:
                // ShowOmit keeps three columns for the dots only when width is above 3. With width
                // 10 it keeps 7 columns of text followed by "...".
                return new List<string> { width > 3 ? Take(text, width - 3) + "..." : Take(text, width) };
            default:
                var lines = new List<string>();
                while (text.Length > 0)
                {
                    var line = Take(text, width);
                    // A character wider than the whole width would make Take return an empty
                    // string, and the loop would never end. That character is forced onto a line
                    // of its own instead.
                    if (line.Length == 0)
                    {
                        line = text.Substring(0, 1);
                    }
                    lines.Add(line);
                    text = text.Substring(line.Length);
                }
                return lines;
        }
    }

    /// <summary>
    /// 从左边取宽度不超过width的文字
    /// </summary>
    private static string Take(string text, int width)
    {
        int len = 0, count = 0;
        foreach (var c in text)
        {
            len += c.ToString().GetStringLen();
            // Stops at the first character that overflows, so a wide character is never split
            // across the limit.
            if (len > width)
            {
                break;
            }
            count++;
        }
        return text.Substring(0, count);
    }

    /// <summary>
    /// 按对齐方式用空格补齐到宽度
    /// </summary>
    private static string Pad(string text, int width, PrintItemAlign align)
    {
        int space = width - text.GetStringLen();
        if (space <= 0)
        {
            return text;
        }
        switch (align)
        {
            case PrintItemAlign.Right:
                return new string(' ', space) + text;
            case PrintItemAlign.Center:
                // Center puts the odd extra space on the right: 5 spaces become 2 on the left and
                // 3 on the right.
                return new string(' ', space / 2) + text + new string(' ', space - space / 2);
            default:
                return text + new string(' ', space);
        }
    }

    /// <summary>
    /// 把当前行的单元格加入表格：文字折成多行时每行一行，其它单元格只在第一行；行尾空格去掉
    /// </summary>
    private static void AddRows(PGrid grid, List<Tuple<PCell, List<string>>> rowCells)
    {
        if (rowCells.Count == 0)
        {
            return;
        }
        // The row is as tall as the cell with the most wrapped lines, and a non-text cell counts
        // as one line.
        int lineCount = rowCells.Max(x => x.Item2?.Count ?? 1);
        for (int i = 0; i < lineCount; i++)
        {
            var row = new PRow();
            foreach (var cell in rowCells)
            {
                if (cell.Item2 == null)
                {
                    if (i == 0)
                    {
                        row.Cl.Add(cell.Item1);
                    }
                    continue;
                }
                // Text cells that run out of lines are filled with blanks as wide as their first
                // line, so the columns to their right stay aligned.
                var text = i < cell.Item2.Count ? cell.Item2[i] : new string(' ', cell.Item2[0].GetStringLen());
                row.Cl.Add(new PCell { CellType = PCellType.Text, Txt = text, Fst = cell.Item1.Fst, Hl = cell.Item1.Hl });
            }
            // Works backwards over the trailing text cells. Each one's trailing spaces are
            // trimmed, and the walk stops at the first cell with text left or at a non-text cell.
            for (int j = row.Cl.Count - 1; j >= 0 && row.Cl[j].CellType == PCellType.Text; j--)
            {
                row.Cl[j].Txt = row.Cl[j].Txt.TrimEnd();
                if (row.Cl[j].Txt.Length > 0)
                {
                    break;
                }
            }
            grid.Rl.Add(row);
        }
        // Clearing the list here lets the caller reuse it for the next row.
        rowCells.Clear();
    }
}
