namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 退卡检查结果
    /// </summary>
    public class MemberCardCancelCheckResponse
    {
    }
}
