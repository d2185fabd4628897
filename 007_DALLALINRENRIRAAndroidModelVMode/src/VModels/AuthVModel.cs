namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
    /// <summary>
    /// 授权结果
    /// </summary>
    public class AuthVModel
    {
    }
}
