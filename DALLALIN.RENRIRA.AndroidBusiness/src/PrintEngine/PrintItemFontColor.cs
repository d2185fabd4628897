namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印时字体的颜色
/// </summary>
public enum PrintItemFontColor
{
    /// <summary>
    /// 黑色
    /// </summary>
    Black,

    /// <summary>
    /// 红色
    /// </summary>
    Red
}
