/*
 * Kinds of value shown on the customer display, from clear to change.
 */
namespace DALLALIN.RENRIRA.AndroidBusiness;

/// <summary>
/// 客户显示的类型
/// </summary>
public enum CustomerDisplayType
{
    Clear = 0,
    Price = 1,
    Total = 2,
    Recive = 3,
    Change = 4
}
