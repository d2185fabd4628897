/*
 * Describes a barcode row read from designer JSON. Serialization is opt-in, so only the members
 * marked with JsonProperty are mapped, each under the short key given.
 */
using System;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 条码模板
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class BarcodeTemplate
    {
        [JsonProperty(PropertyName = "data")]
        public string DataSourceKey { get; set; }

        [JsonProperty(PropertyName = "content")]
        public string Content { get; set; }

        /// <summary>
        /// 是否显示标签
        /// </summary>
        [JsonProperty(PropertyName = "showLable")]
        public bool ShowLable { get; set; }

        /// <summary>
        /// The key keeps the spelling "lable", and stored JSON has to use that spelling to fill
        /// this property.
        /// </summary>
        [JsonProperty(PropertyName = "lable")]
        public string LableContent { get; set; }

        [JsonProperty(PropertyName = "align")]
        public AlignStyle AlignStyle { get; set; }

        [JsonProperty(PropertyName = "font")]
        public FontStyle FontStyle { get; set; }
    }
}
