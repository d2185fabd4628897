/*
 * Wraps Newtonsoft deserialization so that null, empty or whitespace input returns default(T)
 * instead of being parsed.
 */
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 打印模板的Json工具
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// Json转对象，空字符串返回默认值
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default;
            }
            // JSON that is not blank but is malformed still throws.
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
