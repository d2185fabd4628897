using System;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印项模板：打印什么（ItemCode）以及怎样打印（宽度、对齐、字体、换行、截取方式...）
/// </summary>
[Serializable]
public class PrintItemTemplate
{
    /// <summary>
    /// 打印项，值取数据源中的同名属性；AutoText取默认值
    /// </summary>
    public PrintItemNameEnums ItemCode { get; set; }

    /// <summary>
    /// 值类型
    /// </summary>
    public PrintItemType ItemType { get; set; }

    /// <summary>
    /// 对齐方式
    /// </summary>
    public PrintItemAlign Align { get; set; }

    /// <summary>
    /// 超出宽度时的截取方式
    /// </summary>
    public PrintItemCutType CutType { get; set; }

    /// <summary>
    /// 默认值（数据源中没有值时打印）
    /// </summary>
    public object DefaultValue { get; set; }

    /// <summary>
    /// 字体颜色
    /// </summary>
    public PrintItemFontColor FontColor { get; set; }

    /// <summary>
    /// 字体大小
    /// </summary>
    public PrintItemFontSize FontSize { get; set; } = PrintItemFontSize.Normal;

    /// <summary>
    /// 值为空时是否打印
    /// </summary>
    public bool IsPrintEmpty { get; set; }

    /// <summary>
    /// 打印后换行
    /// </summary>
    public bool NewLine { get; set; }

    /// <summary>
    /// 前缀(与Title一同使用)
    /// </summary>
    public string Prefix { get; set; }

    /// <summary>
    /// 序号
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 后缀(与Title一同使用)
    /// </summary>
    public string Suffix { get; set; }

    /// <summary>
    /// 名称，打印为“名称：值”
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 值的格式化字符串
    /// </summary>
    public string ValueFormat { get; set; }

    /// <summary>
    /// 宽度（字符数，汉字占两个）
    /// </summary>
    public int Width { get; set; }
}
