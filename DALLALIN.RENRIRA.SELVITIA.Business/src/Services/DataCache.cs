/*
 * Wraps IMemoryCache with typed get, set and remove calls plus read-through helpers used by the
 * services. Set turns an expiry given in seconds or as a TimeSpan into sliding expiry, or into
 * absolute expiry when asked. GetData fills a missing entry by running the caller's loader and
 * stores only a non-null result. DataCacheKey holds the key names those callers share.
 */
using Microsoft.Extensions.Caching.Memory;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services;

public class DataCache
{
    private readonly IMemoryCache _cache;

    public DataCache(IMemoryCache memoryCache)
    {
        _cache = memoryCache;
    }

    /// <summary> 
    /// 设置缓存 
    /// </summary> 
    /// <typeparam name="T">类型</typeparam> 
    /// <param name="key">缓存的Key</param> 
    /// <param name="value">缓存的值</param> 
    /// <param name="expire">有效时间（秒）默认60s</param> 
    /// <param name="isAbsoluteExpired">是否是绝对过期 默认false </param> 
    public void Set<T>(string key, T value, int expire = 60, bool isAbsoluteExpired = false)
    {
        // The seconds form only converts and delegates, so expire 60 becomes a 60-second sliding
        // entry unless isAbsoluteExpired is true.
        Set(key, value, TimeSpan.FromSeconds(expire), isAbsoluteExpired);
    }

    public void Set<T>(string key, T value, TimeSpan? expiration, bool isAbsoluteExpired = false)
    {
        var opt = new MemoryCacheEntryOptions();
        // A null expiration still gets a one-minute limit rather than no expiry; sliding expiry
        // restarts on every read, while absolute expiry counts from insertion.
        if (expiration != null)
        {
            if (isAbsoluteExpired)
                opt.SetAbsoluteExpiration(expiration.Value);
            else
                opt.SetSlidingExpiration(expiration.Value);
        }
        else
        {
            if (isAbsoluteExpired)
                opt.SetAbsoluteExpiration(TimeSpan.FromMinutes(1));
            else
                opt.SetSlidingExpiration(TimeSpan.FromMinutes(1));
        }
        _cache.Set(key, value, opt);
    }

    /// <summary> 
    /// 读取缓存 
    /// </summary> 
    /// <typeparam name="T">类型</typeparam> 
    /// <param name="key">缓存的Key</param> 
    /// <returns></returns> 
    public T? Get<T>(string key)
    {
        return _cache.Get<T>(key);
    }

    /// <summary>
    /// 读取缓存并移除缓存
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <returns></returns>
    public T? GetAndRemove<T>(string key)
    {
        // The entry is removed only when TryGetValue succeeds; otherwise default is returned and
        // the cache is left unchanged.
        if (_cache.TryGetValue(key, out T? value))
        {
            _cache.Remove(key);
            return value;
        }

        return default;
    }

    /// <summary> 
    /// 判断key是否存在 
    /// </summary> 
    /// <param name="key">cacheKey</param> 
    public bool Exists(string key)
    {
        return _cache.TryGetValue<object>(key, out _);
    }

    public void Remove(string key)
    {
        _cache.Remove(key);
    }

    //取第一条数据，先读取缓存数据，缓存没有再执行func
    public async Task<T?> GetFirstData<T>(Func<Task<T?>> func) where T : class
    {
        string key = DataCacheKey.GetKeyForFirstData<T>();

        return await GetData(key, func, 600);
    }

    //先读取缓存数据，缓存没有再执行func
    public async Task<T?> GetData<T>(string key, Func<Task<T?>> func, int expire) where T : class
    {
        var data = Get<T>(key);

        // A null value counts as a miss, and a null result from func is not stored, so a missing
        // record makes func run on every call.
        if (data == null)
        {
            data = await func();
            if (data != null)
                Set(key, data, expire);
        }
        return data;
    }
}

public static class DataCacheKey
{
    #region 会员卡开卡选择会员卡
    public const string SelectMemberCard = nameof(SelectMemberCard);
    public const string MemberCardOpen = nameof(MemberCardOpen);

    #endregion

    #region 第一条数据
    public const string FirstData = nameof(FirstData);
    public static string GetKeyForFirstData<T>() where T : class
    {
        // Uses the short type name, for example FirstData_MemberTypeVModel, so types with the same
        // name in different namespaces share one entry.
        return $"{FirstData}_{typeof(T).Name}";
    }

    #endregion

    #region 在线支付
    public const string OnlinePayParameter = nameof(OnlinePayParameter);
    public static string GetKeyForPayParameter(Model.Enums.PayBusType busType) => $"{OnlinePayParameter}_{busType}";

    #endregion
}
