namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员计次项目
    /// </summary>
    public class MemberTimesCountProjectItem
    {
    }
}
