namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 通知详情
    /// </summary>
    public class NoticeDetailInfo
    {
        /// <summary>
        /// 接收记录Id（已读、删除按它）
        /// </summary>
        public string RecipientId { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 正文
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 发布人
        /// </summary>
        public string Publisher { get; set; }

        /// <summary>
        /// 发送时间
        /// </summary>
        public string SendTime { get; set; }

        /// <summary>
        /// 状态：0未读，1已读
        /// </summary>
        public int NoticeStatus { get; set; }
    }
}
