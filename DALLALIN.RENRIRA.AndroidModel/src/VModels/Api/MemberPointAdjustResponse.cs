namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 积分调整结果
    /// </summary>
    public class MemberPointAdjustResponse
    {

        /// <summary>
        /// 调整后的积分
        /// </summary>
        public decimal TotalPoint { get; set; }

        /// <summary>
        /// 调整单号
        /// </summary>
        public string OrderNo { get; set; }
    }
}
