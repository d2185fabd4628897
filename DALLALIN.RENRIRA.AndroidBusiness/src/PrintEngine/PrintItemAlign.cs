namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// No values are given, so Left is 0 and stored numbers depend on the declaration order.
/// </summary>
public enum PrintItemAlign
{
    /// <summary>
    /// 左
    /// </summary>
    Left,

    /// <summary>
    /// 居中
    /// </summary>
    Center,

    /// <summary>
    /// 右
    /// </summary>
    Right,

    /// <summary>
    /// 左右两端对齐
    /// </summary>
    Spacing
}
