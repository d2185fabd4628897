using System;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 打印项需手工创建：标记的打印项不用通用打印项，而是由同名的“{ItemCode}PrintItem”类创建
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ManualCreate : Attribute
{
}
