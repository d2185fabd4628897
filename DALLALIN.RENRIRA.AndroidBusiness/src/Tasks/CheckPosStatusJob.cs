/*
 * Every Ticket seconds, asks the server for this terminal's POS status using the cached store id
 * and POS number, and stores the answer in BusinessConsts.PosStatus. Errors are logged and
 * swallowed.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks
{
    public class CheckPosStatusJob: BaseJob
    {
        public override async Task Execute()
        {
            Console.WriteLine($"[{Thread.CurrentThread.ManagedThreadId}-CheckPosStatusJob]{DateTimeExtend.ToDateTimeString(DateTime.Now)}");
            try
            {
                var authc = BusinessDataCache.Cache.Authc;
                // With no cached authorization the request is skipped, and PosStatus keeps its
                // previous value.
                if (authc != null)
                {
                    BusinessConsts.PosStatus = await new CommonApi().CheckPosStatus(new { authc.StoreId, authc.PosNo });
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "检测POS状态");
                Console.WriteLine($"[{Thread.CurrentThread.ManagedThreadId}-CheckPosStatusJob]{ex}");
            }
        }
    }
}
