/*
 * Maps one column of a grid template from designer JSON: its header name, bound member, Length and
 * alignment. RowSeq lets a single record spread over several printed rows.
 */
using System;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 表格列：表头名称、绑定的@变量@、宽度及所在行
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class ColumnTempate
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "member")]
        public string DataMember { get; set; }

        [JsonProperty(PropertyName = "length")]
        public int Length { get; set; }

        [JsonProperty(PropertyName = "align")]
        public AlignStyle AlignStyle { get; set; }

        /// <summary>
        /// 所在行（一条记录可分多行打印）
        /// </summary>
        [JsonProperty(PropertyName = "row")]
        public int RowSeq { get; set; }
    }
}
