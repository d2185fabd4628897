namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// MQTT消息
    /// </summary>
    public class MqttData
    {
        /// <summary>
        /// 数据
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// 子类型
        /// </summary>
        public string SubType { get; set; }

        /// <summary>
        /// 发送日期
        /// </summary>
        public string SendDate { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }
    }
}
