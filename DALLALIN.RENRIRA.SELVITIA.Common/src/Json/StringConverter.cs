/*
 * Write-only Newtonsoft.Json converter for string and DBNull. Because CanRead is false, reading
 * uses the default handling; writing turns null and the two minimum-date strings into an empty
 * string.
 */
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Json;

public class StringConverter : JsonConverter
{
    /// <summary>
    /// A value is written as empty only when its ToString equals one of these constants exactly; a
    /// date string that also has a time part does not match.
    /// </summary>
    private const string minDate = "1900-01-01";
    private const string minDate1 = "0001-01-01";
    public override bool CanConvert(Type objectType)
    {
        if (objectType == typeof(string) || objectType.FullName == "System.DBNull")
            return true;
        else
            return false;
    }
    public override bool CanRead => false;
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteValue(string.Empty);

        }
        else if (value.ToString() == minDate || value.ToString() == minDate1)
        {
            writer.WriteValue(string.Empty);
        }
        else

        {
            writer.WriteValue(value.ToString());
        }
    }

    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        return existingValue;
    }
}
