using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness;

/// <summary>
/// 设置业务
/// </summary>
public class SettingBusiness
{
    #region 单例
    private static object _lock = new object();

    private SettingBusiness() { }

    private static SettingBusiness _instance = null;
    public static SettingBusiness Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new SettingBusiness();
                    }
                }
            }
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// 保存配置（按键新增或更新，并刷新配置缓存）
    /// </summary>
    public Task<bool> SaveConfig(Config config)
    {
        return BusinessDataCache.Cache.SaveConfig(config.Group, config.Keys, config.Values);
    }
}
