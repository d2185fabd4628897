/*
 * Issues 64-bit ids from milliseconds since a fixed epoch, a worker number and a per-millisecond
 * counter. All of this runs under one lock, so concurrent callers never see the shared state
 * mid-update.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 雪花算法ID
    /// 41位毫秒时间戳 + 10位机器号 + 12位序列号
    /// </summary>
    public static class SnowFlakeUtil
    {
        private static readonly DateTime Epoch = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Keeps the low 10 bits of the process id, so 5000 gives 904.
        /// </summary>
        private static readonly long WorkerId = Environment.ProcessId & 0x3FF;
        private static readonly object locker = new object();
        private static long _lastTimestamp = -1L;
        private static long _sequence = 0L;

        public static long GetId()
        {
            lock (locker)
            {
                var timestamp = (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
                if (timestamp == _lastTimestamp)
                {
                    // The 12-bit counter wraps after 4096 ids; at the wrap, the loop spins until
                    // the clock moves past the last millisecond.
                    _sequence = (_sequence + 1) & 0xFFF;
                    if (_sequence == 0)
                    {
                        // 同一毫秒内序列号用完，等到下一毫秒
                        while (timestamp <= _lastTimestamp)
                        {
                            timestamp = (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
                        }
                    }
                }
                else
                {
                    // Any other timestamp restarts the sequence at 0.
                    _sequence = 0;
                }
                _lastTimestamp = timestamp;
                // With timestamp 1000, worker 5 and sequence 3, this gives 4194304000 + 20480 + 3
                // = 4194324483.
                return (timestamp << 22) | (WorkerId << 12) | _sequence;
            }
        }

        public static string GetIdStr()
        {
            return GetId().ToString();
        }
    }
}
