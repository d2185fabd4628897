namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 值类型
/// </summary>
public enum PrintItemType
{
    /// <summary>
    /// 文本
    /// </summary>
    Text,

    /// <summary>
    /// 数值
    /// </summary>
    Number,

    /// <summary>
    /// 时间,只支持本地时间
    /// </summary>
    DateTime,

    /// <summary>
    /// 图片,反射设置直接支持Image类型，图片直接设置路径地址。
    /// </summary>
    Image,

    /// <summary>
    /// Image, Barcode and QrCode are 3, 4 and 5 in declaration order.
    /// </summary>
    Barcode,

    QrCode,

    /// <summary>
    /// 打印分割线
    /// </summary>
    SplitLineType,

    /// <summary>
    /// Esc代码打印
    /// </summary>
    PrintEsc
}
