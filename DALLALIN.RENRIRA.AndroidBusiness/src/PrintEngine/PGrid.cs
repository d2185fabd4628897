using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印表格：按行排好的打印单元格，一行为打印纸上的一行
/// </summary>
public class PGrid
{
    /// <summary>
    /// 行
    /// </summary>
    public List<PRow> Rl { get; set; } = new List<PRow>();
}
