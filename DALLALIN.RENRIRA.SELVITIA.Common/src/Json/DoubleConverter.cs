using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Json;

/// <summary>
/// 自定义的double转换类
/// </summary>
public class DoubleConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        if (objectType == typeof(double)
            || objectType == typeof(double?))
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
            // CanConvert already limits objectType to these two types, so the else branch is
            // reached only when ReadJson is called directly with some other type.
            if (objectType == typeof(double) || objectType == typeof(double?))
                return reader.Value.ToDouble(0d);
            else
                return 0d;
        }
        else
        {
            // A JSON null becomes null only for double?; a plain double gets 0d.
            if (objectType == typeof(double?))
                return null;
            else
                return 0d;
        }

    }
}
