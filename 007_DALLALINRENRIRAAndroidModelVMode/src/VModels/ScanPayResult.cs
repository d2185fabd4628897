namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
    /// <summary>
    /// 扫码支付结果
    /// </summary>
    public class ScanPayResult
    {
    }
}
