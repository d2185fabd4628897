namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
    /// <summary>
    /// 退货参数基础类
    /// </summary>
    public class BaseRefundParameter
    {
    }
}
