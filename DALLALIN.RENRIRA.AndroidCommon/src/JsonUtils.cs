/*
 * Wraps Newtonsoft's JsonConvert so that serializing and deserializing both use the settings
 * returned by DefaultJsonSetting.GetDefaultSetting().
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Json;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// Json序列化工具（Newtonsoft，默认设置见DefaultJsonSetting）
    /// </summary>
    public static class JsonUtils
    {
        /// <summary>
        /// 对象转Json字符串
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, DefaultJsonSetting.GetDefaultSetting());
        }

        /// <summary>
        /// Json字符串转对象，空字符串返回默认值
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            // Null, empty or whitespace-only input never reaches the parser and returns
            // default(T), which is null for reference types and 0 for int, so callers must handle
            // that value.
            if (string.IsNullOrWhiteSpace(json))
            {
                return default;
            }
            return JsonConvert.DeserializeObject<T>(json, DefaultJsonSetting.GetDefaultSetting());
        }
    }
}
