/*
 * Defines the polling contract the scheduler uses. Each job carries an interval in seconds in
 * Ticket. Run calls the subclass's Execute only after that interval has passed since the previous
 * attempt finished, and only once the business data cache is loaded.
 */
namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks
{
    /// <summary>
    /// pos任务
    /// </summary>
    public interface IJob
    {
        Task Execute();


        /// <summary>
        /// 时间戳
        /// </summary>
        public int Ticket { get; set; }
    }
    /// <summary>
    /// 业务基类
    /// </summary>
    public abstract class BaseJob : BaseBusiness, IJob
    {
        /// <summary>
        /// 最后一次被执行的时间
        /// </summary>
        protected DateTime LastRunTime = DateTime.MinValue;
        /// <summary>
        /// 定时器
        /// </summary>
        /// <returns></returns>
        public abstract Task Execute();

        /// <summary>
        /// 时间戳
        /// </summary>
        public int Ticket { get; set; }

        /// <summary>
        /// 判断是否需要执行
        /// </summary>
        /// <returns></returns>
        private bool NeedRun()
        {
            // No job runs before the business data cache is loaded, whatever its interval.
            if (BusinessDataCache.Cache == null)
            {
                return false;
            }
            // LastRunTime starts at DateTime.MinValue, so the first check passes. With Ticket 20,
            // a job finished at 10:00:00 is due again from 10:00:20.
            if ((DateTime.Now - LastRunTime).TotalSeconds >= Ticket)
            {
                return true;
            }
            return false;
        }
        public async Task Run()
        {
            if (NeedRun())
            {
                try
                {
                    await Execute();
                }
                finally
                {
                    // Stamped in finally, after Execute completes. A throwing Execute still waits
                    // a full interval before retrying, and the interval counts from the end of the
                    // previous run.
                    LastRunTime = DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Does nothing by default; JobManager.Stop calls it on every registered job.
        /// </summary>
        public virtual void Stop()
        {
        }
    }
}
