namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 注册结果
    /// </summary>
    public class RegiserResponse
    {
    }
}
