namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印单元格：文本（已按宽度对齐补齐）、图片路径、条码或二维码内容
/// </summary>
public class PCell
{
    /// <summary>
    /// 单元格类型
    /// </summary>
    public PCellType CellType { get; set; }

    /// <summary>
    /// 文本
    /// </summary>
    public string Txt { get; set; }

    /// <summary>
    /// 图片路径
    /// </summary>
    public string Img { get; set; }

    /// <summary>
    /// 条码内容
    /// </summary>
    public string Barcode { get; set; }

    /// <summary>
    /// 二维码内容
    /// </summary>
    public string QRCode { get; set; }

    /// <summary>
    /// 字体大小
    /// </summary>
    public PrintItemFontSize Fst { get; set; }

    /// <summary>
    /// 对齐方式
    /// </summary>
    public PrintItemAlign Hl { get; set; }
}
