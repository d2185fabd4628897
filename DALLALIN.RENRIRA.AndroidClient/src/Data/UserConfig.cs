using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Data;

/// <summary>
/// 收银员的本地设置
/// </summary>
public static class UserConfig
{
    /// <summary>
    /// 整单抹零是否启用（malingEnable）
    /// </summary>
    public static bool BILL_ML_TYPE => BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.MALING_ENABLE);

    /// <summary>
    /// 单品抹零是否启用（malingSignleEnable）
    /// </summary>
    public static bool PRODUCT_ML_TYPE => BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.MALING_SINGLE_ENABLE);
}
