/*
 * Pairs a row format with its raw template content. The content stays an untyped object and has to
 * be read according to RowFormat.
 */
using System;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 模板行：行格式及该格式的模板内容（单行/条码/二维码/位图为一个对象，两列为两个单行模板的数组，表格为表格模板）
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class RowTemplate
    {
        [JsonProperty(PropertyName = "format")]
        public RowFormat RowFormat { get; set; }

        [JsonProperty(PropertyName = "template")]
        public object Template { get; set; }
    }
}
