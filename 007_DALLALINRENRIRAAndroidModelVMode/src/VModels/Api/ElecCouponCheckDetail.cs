namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 电子券核销明细
    /// </summary>
    public class ElecCouponCheckDetail
    {
    }
}
