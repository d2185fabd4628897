using System;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 小票数据源：打印项按名称读取它的属性，循环区域读取它的集合属性
/// </summary>
[Serializable]
public abstract class BaseDataSource
{
}
