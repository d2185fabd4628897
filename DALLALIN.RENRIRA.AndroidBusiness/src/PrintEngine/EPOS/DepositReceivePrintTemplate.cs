using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

namespace EPOS.Core.PrintEngine
{
    /// <summary>
    /// 寄存单、取货单模板
    /// </summary>
    public class DepositReceivePrintTemplate : BasePrintTemplate
    {
    }
}
