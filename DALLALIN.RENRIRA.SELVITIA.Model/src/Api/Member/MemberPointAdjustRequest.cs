namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 会员积分调整Request请求参数
    /// </summary>
    public class MemberPointAdjustRequest
    {
        /// <summary>
        /// 调整类型 0：增加积分 1：扣减积分
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 积分值
        /// </summary>
        public decimal Point { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public long MemberId { get; set; }
    }
}
