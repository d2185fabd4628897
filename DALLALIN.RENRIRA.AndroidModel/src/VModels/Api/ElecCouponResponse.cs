namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 电子券查询结果
    /// </summary>
    public class ElecCouponResponse
    {
        /// <summary>
        /// 电子券列表
        /// </summary>
        public List<ElecCoupon> list { get; set; }
    }
}
