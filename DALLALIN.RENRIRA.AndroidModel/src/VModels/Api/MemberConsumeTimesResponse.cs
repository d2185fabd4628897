namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员计次消费结果
    /// </summary>
    public class MemberConsumeTimesResponse
    {
        /// <summary>
        /// 消费日期
        /// </summary>
        public string ConsumeDate { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 消费项目列表
        /// </summary>
        public List<MemberTimesConsumeItem> ConsumeProjectList { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
