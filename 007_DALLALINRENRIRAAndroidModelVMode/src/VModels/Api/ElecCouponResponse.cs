namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 电子券查询结果
    /// </summary>
    public class ElecCouponResponse
    {
    }
}
