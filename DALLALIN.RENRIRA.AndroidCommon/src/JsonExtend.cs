/*
 * Extension methods that let any object call Serialize() and any string call Deserialize<T>().
 * Both forward to JsonUtils, so the same settings and empty-input rule apply.
 */
namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// Json扩展（见JsonUtils）
    /// </summary>
    public static class JsonExtend
    {
        /// <summary>
        /// 对象转Json字符串
        /// </summary>
        public static string Serialize(this object obj)
        {
            return JsonUtils.Serialize(obj);
        }

        /// <summary>
        /// Json字符串转对象，空字符串返回默认值
        /// </summary>
        public static T Deserialize<T>(this string json)
        {
            return JsonUtils.Deserialize<T>(json);
        }
    }
}
