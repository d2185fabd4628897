/*
 * Applies the same write rules as StringConverter for string and DBNull, but with CanRead on, so
 * every string read through it is URL-decoded with HttpUtility.UrlDecode.
 */
using Newtonsoft.Json;
using System.Web;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Json;

public class UrlDecodeStringConverter : JsonConverter
{
    private const string minDate = "1900-01-01";
    private const string minDate1 = "0001-01-01";
    public override bool CanConvert(Type objectType)
    {
        if (objectType == typeof(string) || objectType.FullName == "System.DBNull")
            return true;
        else
            return false;
    }
    public override bool CanRead => true;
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

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        if (reader.Value != null)
        {
            // UrlDecode also turns '+' into a space, so a literal plus sign in the JSON text reads
            // back as a space.
            return HttpUtility.UrlDecode(reader.Value.ToString());
        }
        // Null tokens read as null, not as an empty string.
        return null;
    }
}
