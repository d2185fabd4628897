/*
 * Newtonsoft.Json converter for DateTime and DateTime? that writes either a formatted date string
 * or a millisecond timestamp, chosen by the constructor flag. On reading, it parses strings with
 * DateTime.TryParse and falls back to DateTime.MinValue when the input is null, empty or
 * unparseable.
 */
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Json;

public class DateTimeConverter : JsonConverter
{
    private bool _writelongTime;

    public DateTimeConverter(bool writelongTime)
    {
        _writelongTime = writelongTime;
    }

    //重写转换类型判断
    public override bool CanConvert(Type objectType)
    {
        if (objectType == typeof(DateTime) || objectType == typeof(DateTime?))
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
            if (value is DateTime || value is DateTime?)
            {
                DateTime date = (DateTime)value;
                if (_writelongTime)
                {
                    // With timestamps on, any date in year 1900 or earlier is written as the
                    // number 0 instead of a timestamp, so an unset DateTime.MinValue becomes 0.
                    if (date.Year <= 1900)
                    {
                        writer.WriteValue(0);
                        return;
                    }
                    writer.WriteValue(DateTimeUtil.GetTimeStampMilliSecond(date));
                    return;
                }
                writer.WriteValue(date.ToDateTimeString());
            }
        }
        else
        {
            writer.WriteValue("null");
        }
    }

    //反序列化
    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        if (objectType == typeof(DateTime))
        {
            if (reader.Value == null || reader.Value.ToString() == "")
            {
                return DateTime.MinValue;
            }
            if (DateTime.TryParse(reader.Value.ToString(), out DateTime rs))
            {
                return rs;
            }
            // A value ending in 24:00:00, which TryParse rejects, is retried as 23:59:59 of the
            // same day, so "D 24:00:00" reads as D at 23:59:59.
            if (reader.Value.ToString().EndsWith("24:00:00") && DateTime.TryParse(reader.Value.ToString().Replace("24:00:00", "23:59:59"), out var dd))
            {
                return dd;
            }
            return DateTime.MinValue;
        }
        else
        {
            // The nullable branch also returns DateTime.MinValue rather than null for empty input,
            // and it does not retry 24:00:00 values.
            if (reader.Value == null || reader.Value.ToString() == "")
            {
                return DateTime.MinValue;
            }
            if (DateTime.TryParse(reader.Value.ToString(), out DateTime rs))
            {
                return rs;
            }
            return DateTime.MinValue;
        }
    }
}
