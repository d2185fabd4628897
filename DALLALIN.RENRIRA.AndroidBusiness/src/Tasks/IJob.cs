using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks;

/// <summary>
/// A job runs asynchronously through Execute, and Ticket identifies it.
/// </summary>
public interface IJob
{
    /// <summary>
    /// 执行任务
    /// </summary>
    Task Execute();

    /// <summary>
    /// 返工票据号 线程池任务不返回
    /// </summary>
    int Ticket
    {
        get; set;
    }
}
