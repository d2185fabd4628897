/*
 * Exposes settings operations through a lazily created singleton. Saving a config entry goes
 * through the shared business data cache, while backup, restore and delete work on cloud backups
 * through CommonApi. A backup gathers local settings into a view model and uploads its string form
 * under the tag. A restore downloads the backup by id, rebuilds the model from its data, applies
 * only the chosen parts, then reloads hook keys.
 */
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidBusiness;

/// <summary>
/// 设置业务
/// </summary>
public class SettingBusiness
{
    #region 单例
    private static object _lock = new object();

    /// <summary>
    /// A private constructor leaves Instance as the only way to get an object.
    /// </summary>
    private SettingBusiness() { }

    private static SettingBusiness _instance = null;
    public static SettingBusiness Instance
    {
        get
        {
            // Double-checked locking: the outer check skips the lock once the instance exists, and
            // the inner check makes sure threads that passed the first check together create only
            // one instance.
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
        // Group, keys and values are passed separately, so the cache call decides whether each key
        // is inserted or updated.
        return BusinessDataCache.Cache.SaveConfig(config.Group, config.Keys, config.Values);
    }

    /// <summary>
    /// 备份本机设置到云端（基础、收银、打印三部分，名称为 tag）
    /// </summary>
    public async Task BakSetting(string tag)
    {
        var model = new SettingCloudBakVModel();
        await model.InitSettingDataFromLocal();
        await new CommonApi().UploadSetting(model.ToString(), tag);
    }

    /// <summary>
    /// 从云端备份还原所选的部分，并刷新快捷键
    /// </summary>
    public async Task RestoreSetting(long bakId, bool baseRestore, bool cashRestore, bool printRestore)
    {
        var bak = await new CommonApi().QuerySettingData(bakId);
        // A null response and a backup with null or empty Data are both rejected here, before any
        // parsing.
        if (string.IsNullOrEmpty(bak?.Data))
        {
            throw MessageException.GetException("备份不存在或没有内容");
        }
        await SettingCloudBakVModel.ConvertToModel(bak.Data).RestoreSetting(baseRestore, cashRestore, printRestore);
        // The reload runs only after the restore has been awaited, so it works against the
        // restored settings.
        HookKey.ReloadHookKey();
    }

    /// <summary>
    /// 删除云端备份
    /// </summary>
    public Task DeleteBakSetting(long bakId)
    {
        return new CommonApi().DeleteSettingData(bakId);
    }
}
