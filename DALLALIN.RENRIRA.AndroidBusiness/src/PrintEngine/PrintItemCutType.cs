namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 切割类型,只针对字符串型
/// </summary>
public enum PrintItemCutType
{
    /// <summary>
    /// 向左切
    /// </summary>
    CutLeft = 1,

    /// <summary>
    /// 向右切
    /// </summary>
    CutRight,

    /// <summary>
    /// 换行
    /// </summary>
    ChangeLine,

    /// <summary>
    /// 显示省略号，在打印时两条数据间添加无意意义的...
    /// </summary>
    ShowOmit
}
