namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印单元格类型
/// </summary>
public enum PCellType
{
    /// <summary>
    /// 文本
    /// </summary>
    Text = 0,

    /// <summary>
    /// 图片
    /// </summary>
    Image = 1,

    /// <summary>
    /// 条码
    /// </summary>
    BarCode = 2,

    /// <summary>
    /// 二维码
    /// </summary>
    QRCode = 3,

    /// <summary>
    /// Esc代码打印
    /// </summary>
    PrintEsc = 4
}
