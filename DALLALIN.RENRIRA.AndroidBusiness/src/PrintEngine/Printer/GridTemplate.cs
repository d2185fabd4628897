/*
 * Holds one grid block of a print template as JSON data: the key of its data source, an ordered
 * list of column templates, line and font styles, and flags for total rows, wrapping, empty output
 * and headers. Opt-in serialization means only members marked JsonProperty are written or read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class GridTemplate
    {
        [JsonProperty(PropertyName = "data")]
        public string DataSourceKey { get; set; }

        [JsonProperty(PropertyName = "columns")]
        public List<ColumnTempate> Columns { get { return _columns; } }

        public void AddColumn(ColumnTempate column)
        {
            // Null or duplicate columns are not rejected; List.Add accepts both.
            Columns.Add(column);
        }

        [JsonProperty(PropertyName = "line")]
        public LineStyle LineStyle { get; set; }
        [JsonProperty(PropertyName = "font")]
        public FontStyle FontStyle { get; set; }
        [JsonProperty(PropertyName = "contains")]
        public bool ContainsTotalRow { get; set; }
        [JsonProperty(PropertyName = "output")]
        public bool OutputTotalRow { get; set; }
        [JsonProperty(PropertyName = "newline")]
        public bool AllowNewLine { get; set; }
        [JsonProperty(PropertyName = "empty")]
        public bool NotAllowEmpty { get; set; }
        [JsonProperty(PropertyName = "header")]
        public bool NotAllowHeader { get; set; }
        [JsonProperty(PropertyName = "headerFont")]
        public bool HeaderFontStyle { get; set; }
        [JsonProperty(PropertyName = "headerOneRow")]
        public bool HeaderOneRow { get; set; }

        private List<ColumnTempate> _columns = new List<ColumnTempate>();
    }
}
