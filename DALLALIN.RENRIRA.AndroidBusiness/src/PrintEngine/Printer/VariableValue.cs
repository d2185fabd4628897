using System;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 模板数据源：Key为模板中的数据源名称，Value为数据的Json（单条为字典，列表为字典集合）
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class VariableValue
    {
        /// <summary>
        /// 数据源名称
        /// </summary>
        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public DataType DataType { get; set; }

        /// <summary>
        /// 数据（Json字符串）
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public object Value { get; set; }
    }
}
