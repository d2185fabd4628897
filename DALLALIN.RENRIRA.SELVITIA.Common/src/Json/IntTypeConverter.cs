/*
 * Newtonsoft.Json converter for int and int?. It writes values unchanged and reads non-null tokens
 * through the ToInt extension with 0 as the fallback.
 */
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Json;

/// <summary>
/// 整型类型转换器
/// </summary>
public class IntTypeConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        if (objectType == typeof(int) || objectType == typeof(int?))
            return true;
        else
            return false;
    }

    /// <summary>
    /// 序列化
    /// </summary>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteValue(value);
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.Value != null)
        {
            // The else branch is reached only when ReadJson is called for a type that CanConvert
            // would reject.
            if (objectType == typeof(int) || objectType == typeof(int?))
                return reader.Value.ToInt(0);
            else
                return 0;
        }
        else
        {
            // A JSON null yields null for int? and 0 for int.
            if (objectType == typeof(int?))
                return null;
            else
                return 0;
        }

    }
}
