namespace DALLALIN.RENRIRA.AndroidModel.Dtos
{
    /// <summary>
    /// 挂单
    /// </summary>
    public class OrderTemp
    {
    }
}
