/*
 * Fetches the store configuration from the remote API, keeps the last result in a static field,
 * and copies its color-size flag into local settings.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 店铺业务类
    /// </summary>
    public static class StoreBusiness
    {
        static readonly object _locker = new object();
        /// <summary>
        /// Last fetched config; it stays null until a fetch returns a value.
        /// </summary>
        static StoreConfigResponse _config = null;
        /// <summary>
        /// Set while a request is in flight; a caller arriving meanwhile gets null instead of
        /// waiting.
        /// </summary>
        static bool _isRequesting = false;
        /// <summary>
        /// Returns the held config, or fetches through GetStoreConfig when none is held.
        /// </summary>
        public static async Task<StoreConfigResponse> GetStoreConfigFromCache()
        {
            if (_config == null)
            {
                return await GetStoreConfig();
            }
            return _config;
        }
        public static async Task<StoreConfigResponse> GetStoreConfig(bool fromCache = true)
        {
            try
            {
                if (fromCache && _config != null)
                {
                    return _config;
                }
                // Without an authenticated store id, no request is made and null is returned.
                if (BusinessDataCache.Cache.Authc == null || string.IsNullOrWhiteSpace(BusinessDataCache.Cache.Authc.StoreId))
                {
                    return null;
                }
                if (_isRequesting)
                {
                    return null;
                }
                _isRequesting = true;
                var res = await new CommonApi().GetStoreConfig();
                lock (_locker)
                {
                    _config = res;
                }
                if (_config != null)
                {
                    // Writes the string form of EnabledColorSize under
                    // system_default/system_default_enable_colorsize, so local code can read the
                    // flag from config.
                    Config colorSizeConfig = BusinessDataCache.Cache.BuildConfigValue("system_default", "system_default_enable_colorsize", _config.EnabledColorSize.ToString());
                    await SettingBusiness.Instance.SaveConfig(colorSizeConfig);
                }
                return _config;
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "获取店铺配置错误");
            }
            finally
            {
                _isRequesting = false;
            }
            // Reached only after an exception was caught and logged, so failures reach callers as
            // null.
            return null;
        }
    }
}
