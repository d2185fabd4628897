/*
 * Describes one piece of printed output: the row format, the text, an optional bitmap file path,
 * the alignment and the font style. Each is bound to a lower-camel-case JSON key through opt-in
 * serialization.
 */
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using System;
using System.Collections.Concurrent;
using System.Text;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define
{
        [Serializable]
        [JsonObject(MemberSerialization.OptIn)]
    public class PrintContent
    {
        [JsonProperty(PropertyName = "format")]
        public RowFormat Format { get; set; }
        
        /// <summary>
        /// The text is held as a StringBuilder so it can be appended to in place.
        /// </summary>
        [JsonProperty(PropertyName = "content")]
        public StringBuilder Content { get; set; }
        
        [JsonProperty(PropertyName = "bitmapFile")]
        public string BitmapFile { get; set; }
        
        [JsonProperty(PropertyName = "alignStyle")]
        public AlignStyle AlignStyle { get; set; }

        [JsonProperty(PropertyName = "fontStyle")]
        public FontStyle FontStyle { get; set; }
    }
}
