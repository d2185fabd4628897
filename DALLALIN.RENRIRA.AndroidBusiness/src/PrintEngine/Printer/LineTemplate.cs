/*
 * Maps a single-line row from designer JSON: content containing @variables@, plus width,
 * alignment, font and line style, each under its short key. A two-column row uses two of these
 * templates.
 */
using System;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 单行模板，内容中的@变量@由数据源替换
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class LineTemplate
    {
        [JsonProperty(PropertyName = "data")]
        public string DataSourceKey { get; set; }

        [JsonProperty(PropertyName = "content")]
        public string Content { get; set; }

        /// <summary>
        /// 宽度（两列模板中每列的宽度）
        /// </summary>
        [JsonProperty(PropertyName = "length")]
        public int Length { get; set; }

        [JsonProperty(PropertyName = "align")]
        public AlignStyle AlignStyle { get; set; }

        [JsonProperty(PropertyName = "font")]
        public FontStyle FontStyle { get; set; }

        /// <summary>
        /// The line style is read from the key "line". AlignStyle and FontStyle are the same types
        /// the other row templates use.
        /// </summary>
        [JsonProperty(PropertyName = "line")]
        public LineStyle LineStyle { get; set; }
    }
}
