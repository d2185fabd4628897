/*
 * Newtonsoft.Json converter for decimal and decimal?. It maps a JSON null to null or 0m depending
 * on the target type, and writes a null value as 0m.
 */
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Json;

/// <summary>
/// 自定义的decimal转换类
/// </summary>
public class DecimalConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(decimal)
            || objectType == typeof(decimal?);
    }
    /// <summary>
    /// 反序列化
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var value = reader.Value;
        if (value == null)
        {
            if (objectType == typeof(decimal?))
                return null;
            else
                return 0m;
        }
        // Non-null tokens, whether numbers or strings, go through the ToDecimal extension with 0
        // as its fallback argument.
        return value.ToDecimal(0);

    }

    /// <summary>
    /// 序列化
    /// </summary>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value != null)
        {
            writer.WriteValue(value);
            return;
        }
        writer.WriteValue(0m);
    }
}
