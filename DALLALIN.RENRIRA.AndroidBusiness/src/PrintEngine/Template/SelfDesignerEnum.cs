using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Template;

/// <summary>
/// 自定义样式枚举
/// </summary>
public enum SelfDesignerEnum
{
    /// <summary>
    /// 品名（整行）-数量-单价-小计
    /// </summary>
    [Mark("品名（整行）-数量-单价-小计")]
    品名整行数量单价小计,

    /// <summary>
    /// 品名/条码（整行）-数量-单价-小计
    /// </summary>
    [Mark("品名/条码（整行）-数量-单价-小计")]
    品名条码整行数量单价小计,

    /// <summary>
    /// 品名-数量-单价-原价-小计
    /// </summary>
    [Mark("品名-数量-单价-原价-小计")]
    品名数量单价原价小计,

    /// <summary>
    /// 品名/条码-数量-单价-原价-小计
    /// </summary>
    [Mark("品名/条码-数量-单价-原价-小计")]
    品名条码数量单价原价小计,

    /// <summary>
    /// 自定义
    /// </summary>
    [Mark("自定义")]
    自定义
}
