/*
 * Holds print jobs, each a ticket kind paired with its data, in one process-wide first-in
 * first-out queue reached through the lazily created Instance. The queue is created together with
 * the instance, so callers go through Instance; producers call Enqueue and a consumer polls
 * Dequeue.
 */
using System.Collections.Concurrent;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils;

public class PrinterQueue
{
    private static ConcurrentQueue<Tuple<PrintTicketEnum, object>> _queue = null;
    static object _lock = new object();
    private static PrinterQueue _instance = null;

    public static PrinterQueue Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _queue = new ConcurrentQueue<Tuple<PrintTicketEnum, object>>();
                        _instance = new PrinterQueue();
                    }
                }
            }

            return _instance;
        }
    }

    public void Enqueue(Tuple<PrintTicketEnum, object> data)
    {
        _queue.Enqueue(data);
    }

    /// <summary>
    /// 按入队顺序出队一条消息
    /// </summary>
    /// <returns></returns>
    public Tuple<PrintTicketEnum, object> Dequeue()
    {
        Tuple<PrintTicketEnum, object> data = null;
        
        // Returns null when the queue is empty instead of blocking.
        if (_queue.TryDequeue(out data))
        {
            return data;
        }

        return null;
    }

    public void Clear()
    {
        // Swaps in a new empty queue rather than draining the old one.
        _queue = new ConcurrentQueue<Tuple<PrintTicketEnum, object>>();
    }
}
