namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印时字体大小
/// </summary>
public enum PrintItemFontSize
{
    /// <summary>
    /// 正常
    /// </summary>
    Normal = 1,

    /// <summary>
    /// 倍高 (S)
    /// </summary>
    DoubleHeight,

    /// <summary>
    /// 倍宽 (S)
    /// </summary>
    DoubleWidth,

    /// <summary>
    /// 倍高倍宽 (S)
    /// </summary>
    DoubleHeightWidth,

    /// <summary>
    /// 三倍高 (S)
    /// </summary>
    ThreeHeight,

    /// <summary>
    /// 三倍宽 (S)
    /// </summary>
    ThreeWidth,

    /// <summary>
    /// 三倍高倍宽 (S)
    /// </summary>
    ThreeHeightWidth,

    /// <summary>
    /// 四倍高倍宽 (B)
    /// </summary>
    FourHeightWidth
}
