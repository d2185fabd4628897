/*
 * The output contract: a printer takes a list of byte blocks and sends them asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 打印输出设备：把打印数据送到打印机
    /// </summary>
    public interface IPrinter
    {
        Task Print(List<byte[]> msgs);
    }
}
