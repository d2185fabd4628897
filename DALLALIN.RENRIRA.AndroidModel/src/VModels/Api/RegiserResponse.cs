namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 注册结果：服务端答复收银机的授权信息
    /// </summary>
    public class RegiserResponse : Authc
    {
    }
}
