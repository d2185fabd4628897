using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 小票模板：打印区域的集合
/// </summary>
[Serializable]
public abstract class BasePrintTemplate
{
    /// <summary>
    /// 打印区域
    /// </summary>
    public List<PrintArea> PrintAreas { get; set; } = new List<PrintArea>();
}
