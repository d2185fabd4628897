/*
 * Stores values as JSON strings in MAUI Preferences under a key and reads them back with
 * Newtonsoft.Json. Get can report through isOK whether the key existed.
 */
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Utils;

/// <summary>
/// 数据持久化工具
/// 依赖于文件保存,因此仅适合存值小的数据
/// </summary>
public static class PersistenceUtil
{

    /// <summary>
    /// 数据持久化到文件
    /// </summary>
    public static void Set<T>(string key, T t)
    {
        Preferences.Set(key, JsonConvert.SerializeObject(t));
    }

    /// <summary>
    /// 将Json的数据加载起来
    /// </summary>
    public static T Get<T>(string key, out bool isOK)
    {
        isOK = true;
        // A missing key returns default(T) with isOK set to false. An existing key sets isOK to
        // true even if its JSON deserializes to null.
        if (!Preferences.ContainsKey(key))
        {
            isOK = false;
            return default;
        }

        return JsonConvert.DeserializeObject<T>(Preferences.Get(key, string.Empty));
    }

    /// <summary>
    /// 将Json的数据加载起来
    /// </summary>
    public static T Get<T>(string key)
    {
        return Get<T>(key, out _);
    }

    public static void Remove(string key)
    {
        Preferences.Remove(key);
    }
}
