using DALLALIN.RENRIRA.AndroidBusiness;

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
        return BusinessDataCache.Cache.MemberTypes?.FirstOrDefault(x => x.No == no)?.Name;
    }
}
