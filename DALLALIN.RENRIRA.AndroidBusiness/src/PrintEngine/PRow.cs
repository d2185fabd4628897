using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印表格的一行
/// </summary>
public class PRow
{
    /// <summary>
    /// 单元格
    /// </summary>
    public List<PCell> Cl { get; set; } = new List<PCell>();
}
