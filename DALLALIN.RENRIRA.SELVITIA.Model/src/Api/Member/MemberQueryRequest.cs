namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 会员查询请求参数
    /// </summary>
    public class MemberQueryRequest : BasePageRequest
    {
    }
}
