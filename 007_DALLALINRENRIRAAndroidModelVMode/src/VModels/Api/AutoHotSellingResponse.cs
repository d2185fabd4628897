namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 自动热销商品
    /// </summary>
    public class AutoHotSellingResponse
    {
    }
}
