namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡充值记录
    /// </summary>
    public class MemberCardRechargeRecordInfo : MemberRechargeOrderVModel
    {
    }
}
