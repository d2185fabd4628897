namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员零钱充值方案
    /// </summary>
    public class MemberSmallRecharge
    {
    }
}
