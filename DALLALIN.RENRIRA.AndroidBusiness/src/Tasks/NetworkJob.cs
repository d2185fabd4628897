/*
 * Every 20 seconds under JobManager, asks the server whether it is reachable and stores the answer
 * in BusinessConsts.Online, which the upload jobs check before sending.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks
{
    /// <summary>
    /// 检测网络状况
    /// </summary>
    public class NetworkJob : BaseJob
    {
        public override async Task Execute()
        {
            Console.WriteLine($"[{Thread.CurrentThread.ManagedThreadId}-NetworkJob]{DateTimeExtend.ToDateTimeString(DateTime.Now)}");
            try
            {
                BusinessConsts.Online = await new CommonApi().IsAvailable();
            }
            catch (Exception ex)
            {
                // On an exception Online keeps its previous value.
                LogUtil.Error(ex, "检测网络状况任务异常");
            }
        }
    }
}
