namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡充值方案
    /// </summary>
    public class MemberCardRechargeSchemeResponse
    {
        /// <summary>
        /// 是否免费充值
        /// </summary>
        public bool isFreeRecharge { get; set; }
    }
}
