using System;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Template;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印项元数据接口
/// </summary>
public interface IPrintItem : ICloneable
{
    /// <summary>
    /// 值
    /// </summary>
    object Value { get; set; }

    /// <summary>
    /// 父页面
    /// </summary>
    PrintPage PrintPage { get; set; }

    /// <summary>
    /// 打印项的关键字
    /// </summary>
    string ItemKey { get; }

    /// <summary>
    /// 打印项的格式化标签
    /// </summary>
    PrintItemTemplate PrintFormatDetailInfo { get; set; }

    /// <summary>
    /// 项 是否为空
    /// </summary>
    bool IsEmpty { get; }

    /// <summary>
    /// 循环打印的 数据源 object PrintPage.PrintValue
    /// </summary>
    object LoopItemDataSource { get; set; }
}
