using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印区域：一组打印项，按SortIndex排序打印；设置了循环数据源属性时，每条数据打印一遍
/// </summary>
[Serializable]
public class PrintArea
{
    /// <summary>
    /// 打印项
    /// </summary>
    public List<PrintItemTemplate> Items { get; set; } = new List<PrintItemTemplate>();

    /// <summary>
    /// 排序
    /// </summary>
    public int SortIndex { get; set; }

    /// <summary>
    /// 循环数据源：数据源中集合属性的名称
    /// </summary>
    public string LoopDataSourceProperty { get; set; }

    /// <summary>
    /// 循环打印时偶数行换行右对齐
    /// </summary>
    public bool AvgSpacing { get; set; }
}
