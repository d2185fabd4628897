/*
 * Holds the serial-port and display settings for a customer display device. It is serialized with
 * Newtonsoft.Json in opt-in mode, so only the properties tagged with JsonProperty are written,
 * under their camel-case names. The private backing fields carry defaults: 2400 baud, 8 data bits,
 * 1 stop bit, and a digital display of 12 columns by 1 row. A JSON object that lacks a key leaves
 * that default in place after deserialization. The row and light command strings have no defaults
 * and stay null unless set.
 */
using Newtonsoft.Json;
using System;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 客显机配置参数基础类
	/// </summary>
	[Serializable]
	[JsonObject(MemberSerialization.OptIn)]
	public class GuestShowParameter
    {
		/// <summary>
		/// 设备名称
		/// </summary>
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        [JsonProperty(PropertyName = "baud")]
        public int Baud
        {
            get { return _baud; }
            set { _baud = value; }
        }
        /// <summary>
        /// 2400 is the baud rate used when neither code nor JSON supplies one. The private field is
        /// not serialized itself; only the Baud property is.
        /// </summary>
        private int _baud = 2400;

        /// <summary>
        /// 校验位
        /// </summary>
        [JsonProperty(PropertyName = "checkNum")]
        public SerialPortCheckType CheckNum
        {
            get { return _checkNum; }
            set { _checkNum = value; }
        }
        /// <summary>
        /// This field has no initializer, so it starts at the zero value of SerialPortCheckType.
        /// </summary>
        private SerialPortCheckType _checkNum;

        /// <summary>
        /// 数据位
        /// </summary>
        [JsonProperty(PropertyName = "dataNum")]
        public int DataNum
        {
            get { return _dataNum; }
            set { _dataNum = value; }
        }
        /// <summary>
        /// Defaults to 8 data bits.
        /// </summary>
        private int _dataNum = 8;

        /// <summary>
        /// 停止位
        /// </summary>
        [JsonProperty(PropertyName = "stopNum")]
        public int StopNum
        {
            get { return _stopNum; }
            set { _stopNum = value; }
        }
        /// <summary>
        /// Defaults to 1 stop bit, which completes the 2400, 8, 1 frame shape.
        /// </summary>
        private int _stopNum = 1;

        /// <summary>
        /// 显示类型：数字、字母、汉字
        /// </summary>
        [JsonProperty(PropertyName = "displayType")]
        public string DisplayType
        {
            get { return _displayType; }
            set { _displayType = value; }
        }
        /// <summary>
        /// Defaults to the text 数字客显 (digital customer display). The summary lists digital, letter
        /// and Chinese types, but any string is accepted and nothing here checks it.
        /// </summary>
        private string _displayType = "数字客显";

        /// <summary>
        /// 列宽
        /// </summary>
        [JsonProperty(PropertyName = "columnNum")]
        public int ColumnNum
        {
            get { return _columnNum; }
            set { _columnNum = value; }
        }
        /// <summary>
        /// Defaults to a width of 12 columns.
        /// </summary>
        private int _columnNum = 12;

        /// <summary>
        /// 行数
        /// </summary>
        [JsonProperty(PropertyName = "rowNum")]
        public int RowNum
        {
            get { return _rowNum; }
            set { _rowNum = value; }
        }
        private int _rowNum = 1;

        /// <summary>
        /// 初始化命令
        /// </summary>
        [JsonProperty(PropertyName = "initCmd")]
        public string InitCmd
        {
            get { return _initCmd; }
            set { _initCmd = value; }
        }
        /// <summary>
        /// Starts as an empty string rather than null, unlike the row and light command strings
        /// that follow.
        /// </summary>
        private string _initCmd = string.Empty;

        /// <summary>
        /// 第一行默认显示
        /// </summary>
        [JsonProperty(PropertyName = "r1ReadyCmd")]
        public string R1ReadyCmd
        {
            // This auto-property has no default, so it stays null when the JSON has no r1ReadyCmd
            // key.
            get;
            set;
        }

        /// <summary>
        /// 第一行行显示
        /// </summary>
        [JsonProperty(PropertyName = "r1DisplayCmd")]
        public string R1DisplayCmd
        {
            get;
            set;
        }

        /// <summary>
        /// 第一行打印结束
        /// </summary>
        [JsonProperty(PropertyName = "r1EndCmd")]
        public string R1EndCmd
        {
            get;
            set;
        }

        /// <summary>
        /// 第二行重置默认显示
        /// </summary>
        [JsonProperty(PropertyName = "r2ReadyCmd")]
        public string R2ReadyCmd
        {
            // The second-row commands mirror the first row's ready, display and end set, under
            // JSON names prefixed with r2.
            get;
            set;
        }

        /// <summary>
        /// 第二行显示
        /// </summary>
        [JsonProperty(PropertyName = "r2DisplayCmd")]
        public string R2DisplayCmd
        {
            get;
            set;
        }

        /// <summary>
        /// 第二行打印结束
        /// </summary>
        [JsonProperty(PropertyName = "r2EndCmd")]
        public string R2EndCmd
        {
            get;
            set;
        }

        /// <summary>
        /// 单行支持灯光
        /// </summary>
        [JsonProperty(PropertyName = "oneRowExistLight")]
        public bool OneRowExistLight
        {
            get { return _oneRowExistLight; }
            set { _oneRowExistLight = value; }
        }
        /// <summary>
        /// Explicitly false by default; it is the only boolean setting in this class.
        /// </summary>
        private bool _oneRowExistLight = false;

        /// <summary>
        /// 灯光灭
        /// </summary>
        [JsonProperty(PropertyName = "offLightCmd")]
        public string OffLightCmd
        {
            // Like the row commands, each light command string is null until set.
            get;
            set;
        }

        /// <summary>
        /// 灯光绿
        /// </summary>
        [JsonProperty(PropertyName = "priceLightCmd")]
        public string PriceLightCmd
        {
            get;
            set;
        }

        /// <summary>
        /// 灯光红
        /// </summary>
        [JsonProperty(PropertyName = "totalLightCmd")]
        public string TotalLightCmd
        {
            get;
            set;
        }

        /// <summary>
        /// 灯光蓝
        /// </summary>
        [JsonProperty(PropertyName = "paidLightCmd")]
        public string PaidLightCmd
        {
            get;
            set;
        }

        /// <summary>
        /// 灯光红蓝
        /// </summary>
        [JsonProperty(PropertyName = "changeLightCmd")]
        public string ChangeLightCmd
        {
            get;
            set;
        }
    }
}
