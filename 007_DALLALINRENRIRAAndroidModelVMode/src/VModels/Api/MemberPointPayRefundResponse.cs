namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 积分支付退款结果
    /// </summary>
    public class MemberPointPayRefundResponse
    {
    }
}
