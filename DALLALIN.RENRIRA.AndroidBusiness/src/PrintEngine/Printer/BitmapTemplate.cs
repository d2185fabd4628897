/*
 * Describes a bitmap row of a designer template. It is mapped from JSON through its marked
 * properties only, and alignment and font use the types shared with the other row templates.
 */
using System;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 位图模板，Content为数据源中存放图片路径的字段名
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class BitmapTemplate
    {
        [JsonProperty(PropertyName = "data")]
        public string DataSourceKey { get; set; }

        [JsonProperty(PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty(PropertyName = "align")]
        public AlignStyle AlignStyle { get; set; }

        [JsonProperty(PropertyName = "font")]
        public FontStyle FontStyle { get; set; }
    }
}
