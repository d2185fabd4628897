/*
 * Builds one shared JsonSerializerSettings on first request and can also apply the same defaults
 * to a caller's own settings. The defaults are a default contract resolver, a fixed date format,
 * and this library's DateTime, long, int, decimal, string and double converters, with default and
 * null values kept in the output.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Json;

/// <summary>
/// 默认的Json设置
/// </summary>
public static class DefaultJsonSetting
{
    private static readonly object locker = new object();
    private static JsonSerializerSettings _setting = null;

    /// <summary>
    /// 生成默认的设置
    /// </summary>
    public static JsonSerializerSettings GetDefaultSetting()
    {
        if (_setting == null)
        {
            // The second null check inside the lock stops two threads that both saw null from each
            // building their own settings object.
            lock (locker)
            {
                if (_setting == null)
                {
                    _setting = new JsonSerializerSettings();
                    SetDefaultSetting(_setting);
                }
            }
        }

        return _setting;
    }

    /// <summary>
    /// 将默认的设置应用到传入的设置中
    /// </summary>
    public static void SetDefaultSetting(JsonSerializerSettings setting)
    {
        // Replaces any resolver already set on the passed settings.
        setting.ContractResolver = new DefaultContractResolver();
        //时间格式
        setting.DateFormatString = "yyyy-MM-dd HH:mm:ss";
        setting.DateParseHandling = DateParseHandling.DateTime;
        //日期
        if (setting.Converters.FirstOrDefault(p => p.GetType() == typeof(DateTimeConverter)) == null) setting.Converters.Add(new DateTimeConverter(false));

        //long
        if (setting.Converters.FirstOrDefault(p => p.GetType() == typeof(LongTypeConverter)) == null) setting.Converters.Add(new LongTypeConverter());

        //int
        if (setting.Converters.FirstOrDefault(p => p.GetType() == typeof(IntTypeConverter)) == null) setting.Converters.Add(new IntTypeConverter());

        // Each converter is added only if no converter of exactly that type is already present, so
        // running this twice on the same settings adds no duplicates; subclasses do not count as a
        // match.
        if (setting.Converters.FirstOrDefault(p => p.GetType() == typeof(DecimalConverter)) == null) setting.Converters.Add(new DecimalConverter());

        if (setting.Converters.FirstOrDefault(p => p.GetType() == typeof(StringConverter)) == null) setting.Converters.Add(new StringConverter());

        if (setting.Converters.FirstOrDefault(p => p.GetType() == typeof(DoubleConverter)) == null) setting.Converters.Add(new DoubleConverter());

        setting.DefaultValueHandling = DefaultValueHandling.Include;
        setting.NullValueHandling = NullValueHandling.Include;
    }
}
