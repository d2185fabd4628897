namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员计次消费的项目
    /// </summary>
    public class MemberTimesConsumeItem
    {
        /// <summary>
        /// 计次项目编号
        /// </summary>
        public string ProjectId { get; set; }

        /// <summary>
        /// 计次项目编码
        /// </summary>
        public string ProjectNo { get; set; }

        /// <summary>
        /// 计次项目名称
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// 本次消费次数
        /// </summary>
        public int ConsumeQuantity { get; set; }

        /// <summary>
        /// 剩余次数
        /// </summary>
        public int AftQuantity { get; set; }
    }
}
