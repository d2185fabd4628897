namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;

/// <summary>
/// 打印机打印纸类型
/// </summary>
public enum PagerType
{
    /// <summary>
    /// 80mm纸
    /// </summary>
    每行42个字符_80纸 = 42, //3.18英寸

    /// <summary>
    /// 国外76mm纸
    /// </summary>
    每行48个字符_80纸 = 48,

    /// <summary>
    /// Each value equals the number of characters per line used for layout, so it is not a plain
    /// index.
    /// </summary>
    每行32个字符_58纸 = 32,
    每行40个字符_76纸 = 40
}

/// <summary>
/// 打印对齐样式
/// </summary>
public enum AlignStyle
{
    居左,
    居中,
    居右
}

/// <summary>
/// 打印文本样式
/// </summary>
public enum FontStyle
{
    正常字体 = 0,

    倍宽字体 = 1,

    倍高字体 = 2,

    /// <summary>
    /// Double width and double height combined is 3, the bitwise OR of the two flags.
    /// </summary>
    倍宽倍高 = 倍宽字体 | 倍高字体,
}

/// <summary>
/// 打印机模版控件类型
/// </summary>
public enum ControlType
{
    /// <summary>
    /// Values 1 to 6 match the numbers used in RowFormat for the same kinds of row.
    /// </summary>
    None = 0,

    /// <summary>
    /// 行模版
    /// </summary>
    单行模版 = 1,

    /// <summary>
    /// 表格模版
    /// </summary>
    表格模版 = 2,

    /// <summary>
    /// 两列模版
    /// </summary>
    两列模版 = 3,

    /// <summary>
    /// 条码控件
    /// </summary>
    条码模版 = 4,

    /// <summary>
    /// 二维码模版
    /// </summary>
    二维码模版 = 5,

    /// <summary>
    /// 位图模版
    /// </summary>
    位图模版 = 6,
}

/// <summary>
/// 数据类型
/// </summary>
public enum DataType
{
    /// <summary>
    /// 单条数据
    /// </summary>
    Simple = 1,

    /// <summary>
    /// 列表数据
    /// </summary>
    List = 2
}

/// <summary>
/// 线段填充样式
/// </summary>
public enum LineStyle
{
    /// <summary>
    /// 不填充
    /// </summary>
    不填充,

    /// <summary>
    /// -
    /// </summary>
    中划线,

    /// <summary>
    /// =
    /// </summary>
    双划线,

    /// <summary>
    /// *
    /// </summary>
    星号线,

    /// <summary>
    /// #
    /// </summary>
    井号线,

    /// <summary>
    /// +
    /// </summary>
    加号线,

    /// <summary>
    /// _
    /// </summary>
    下划线,
}

public enum RowFormat
{
    None = 0,
    Line = 1,
    Column,
    Grid,
    /// <summary>
    /// Barcode, QRCode and Bitmap are given explicitly as 4 to 6, matching ControlType.
    /// </summary>
    Barcode = 4,
    QRCode = 5,
    Bitmap = 6
}

/// <summary>
/// 打印机端口类型
/// </summary>
public enum PortType
{
    None,
    串口,
    网口,
    USB,
    蓝牙
}

/// <summary>
/// 二维码尺寸模式
/// </summary>
public enum QRCodeSizeMode
{
    /// <summary>
    /// Numbering starts at 1, so a default value of 0 matches no mode.
    /// </summary>
    默认 = 1,
    小图 = 2,
    大图 = 3
}

public enum DynamicLibrary
{
    通用打印模式 = 0,

    北洋打印机专用 = 1
}
