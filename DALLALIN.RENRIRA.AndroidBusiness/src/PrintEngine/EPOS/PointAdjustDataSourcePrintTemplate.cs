using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

namespace EPOS.Core.PrintEngine
{
    /// <summary>
    /// 会员积分调整单模板
    /// </summary>
    public class PointAdjustDataSourcePrintTemplate : BasePrintTemplate
    {
    }
}
