/*
 * Reads member types and pay modes from the shared business data cache.
 */
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Data;

/// <summary>
/// 会员相关的数据查询
/// </summary>
public static class MemberData
{
    /// <summary>
    /// 按会员类型编号取类型名称，没有时返回null
    /// </summary>
    /// <param name="no"></param>
    /// <returns></returns>
    public static string? GetMemberTypeNameByNo(string no)
    {
        // A null MemberTypes list and an unmatched number both give null.
        return BusinessDataCache.Cache.MemberTypes?.FirstOrDefault(x => x.No == no)?.Name;
    }

    /// <summary>
    /// 会员业务（充值、计次、售卡、付费会员）可用的付款方式：前台可用且计入收入的
    /// </summary>
    public static List<PayMode> GetRechargePayModes()
    {
        // A null PayTypes list counts as empty; for example, a pay mode with FrontFlag 1 but
        // IncomeFlag 0 is left out.
        return (BusinessDataCache.Cache.PayTypes ?? new List<PayMode>())
            .Where(x => x.DeleteFlag == 0 && x.FrontFlag == 1 && x.IncomeFlag == 1)
            .OrderBy(x => x.OrderNo).ToList();
    }
}
