/*
 * Newtonsoft.Json converter for long, ulong and their nullable forms. It writes large values as
 * JSON strings and reads tokens back through the ToLong or ToUInt64 extensions.
 */
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Json;

/// <summary>
/// 长整型类型转换器
/// </summary>
public class LongTypeConverter : JsonConverter
{
    /// <summary>
    /// 指出转换器支持的对象类型
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
        if (objectType == typeof(long) || objectType == typeof(ulong) || objectType == typeof(long?) || objectType == typeof(ulong?))
            return true;
        else
            return false;
    }

    /// <summary>
    /// 序列化
    /// </summary>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value != null)
        {
            // Values above 10000000000000 are written as strings: 10000000000001 becomes
            // "10000000000001", while 10000000000000 itself stays a number.
            if (value.ToLong(0L) > 10000000000000L)
                writer.WriteValue(value.ToString());
            else
                writer.WriteValue(value);
        }
        else
        {
            // A null value is written as the number 0.
            writer.WriteValue(0);
        }
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
       JsonSerializer serializer)
    {
        if (reader.Value != null)
        {
            if (objectType == typeof(long) || objectType == typeof(long?))
                return reader.Value.ToLong(0);
            else if (objectType == typeof(ulong) || objectType == typeof(ulong?))
                return reader.Value.ToUInt64(0);
            else
                return 0L;
        }
        else
        {
            // A JSON null maps to null for both nullable types and to 0L otherwise, including for
            // plain ulong.
            if (objectType == typeof(long?) || objectType == typeof(ulong?))
                return null;
            else
                return 0L;
        }

    }
}
