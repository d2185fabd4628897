namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 消息通知
	/// </summary>
	public class MsgNotifyVModel
    {
        /// <summary>
        /// 通知类型
        /// </summary>
        public MsgNotifyType NotifyType { get; set; }

        /// <summary>
        /// 通知内容
        /// </summary>
        public object Data { get; set; }
    }
}
