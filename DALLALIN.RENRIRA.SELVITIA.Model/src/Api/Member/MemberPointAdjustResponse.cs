namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 会员积分调整响应
    /// </summary>
    public class MemberPointAdjustResponse
    {
        /// <summary>
        /// 总积分
        /// </summary>
        public decimal totalPoint { get; set; }

        /// <summary>
        ///  订单编码
        /// </summary>
        public string orderNo { get; set; }
    }
}
