/*
 * Holds the serial-port settings for a terminal device. It is serialized by Newtonsoft.Json in
 * opt-in mode, so only name, baud, checkNum, dataNum and stopNum appear. It repeats the port
 * fields and defaults of GuestShowParameter without the display and light settings.
 */
using Newtonsoft.Json;
using System;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 终端配置参数
	/// </summary>
	[Serializable]
	[JsonObject(MemberSerialization.OptIn)]
	public class TerminalParameter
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
        /// The defaults of 2400 baud, 8 data bits and 1 stop bit survive deserialization when the
        /// JSON omits those keys.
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
        /// This field has no initializer, so it starts at the enum's zero value.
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
        private int _stopNum = 1;
    }
}
