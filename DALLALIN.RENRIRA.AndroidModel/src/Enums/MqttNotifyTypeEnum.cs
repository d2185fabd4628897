namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// MQTT通知类型（消息按名称发送）
    /// </summary>
    public enum MqttNotifyTypeEnum
    {
        /// <summary>
        /// 价格方案变化
        /// </summary>
        更新价格 = 0,

        /// <summary>
        /// 门店消息
        /// </summary>
        门店消息 = 1,

        /// <summary>
        /// 微店订单
        /// </summary>
        微店订单 = 2,
    }
}
