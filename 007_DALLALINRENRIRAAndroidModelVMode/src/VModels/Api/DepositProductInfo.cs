namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 寄存商品数量
    /// </summary>
    public class DepositProductInfo
    {
    }
}
