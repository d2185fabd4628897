/*
 * Adds nothing to BasePrintTemplate; gives times-refund receipts their own template type.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine
{
    public class TimesRefundPrintTemplate : BasePrintTemplate
    {
    }
}
