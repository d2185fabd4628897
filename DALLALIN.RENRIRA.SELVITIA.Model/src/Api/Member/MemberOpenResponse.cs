namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 会员开卡响应参数
    /// </summary>
    public class MemberOpenResponse
    {
        /// <summary>
        /// 会员编号
        /// </summary>
        public long memberId { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string cardNo { get; set; }

        /// <summary>
        /// 会员卡介质 0:码付 1:刷卡器
        /// </summary>
        public int cardMedium { get; set; }
    }
}
