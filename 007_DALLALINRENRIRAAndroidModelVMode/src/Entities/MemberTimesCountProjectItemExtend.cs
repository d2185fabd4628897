namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员计次项目（带剩余次数）
    /// </summary>
    public class MemberTimesCountProjectItemExtend
    {
    }
}
