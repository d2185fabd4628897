namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 小额充值方案查询结果：补足本单所差金额的充值方案
    /// </summary>
    public class MemberSmallRechargeResponse
    {
        /// <summary>
        /// 卡余额与本单应收之差
        /// </summary>
        public decimal ShortAmount { get; set; }

        /// <summary>
        /// 可选的充值方案
        /// </summary>
        public List<MemberSmallRecharge> list { get; set; }
    }
}
