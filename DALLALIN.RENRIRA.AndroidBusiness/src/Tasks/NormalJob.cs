/*
 * Runs every 60 seconds under JobManager and refreshes the cached special prices of products
 * through ProductBusiness, logging how long the refresh took.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks
{
    /// <summary>
    /// 低频率任务
    /// </summary>
    public class NormalJob : BaseJob
    {
        public override async Task Execute()
        {
            try
            {
                await UpdateProductSpecialPrice();
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "normal定时任务异常");
            }
        }

        /// <summary>
        /// A volatile static flag plus a lock allow one refresh at a time across instances and
        /// threads. The first check is a fast exit; the second, inside the lock, closes the race
        /// between two callers.
        /// </summary>
        private static volatile bool updateProductSpecialPriceRunning = false;
        static object _lock = new object();

        /// <summary>
        /// 定时更新商品缓存
        /// </summary>
        /// <returns></returns>
        public async Task UpdateProductSpecialPrice()
        {
            //判断是否需要执行
            if (updateProductSpecialPriceRunning)
            {
                return;
            }
            lock (_lock)
            {
                if (updateProductSpecialPriceRunning) return; // 二次检查，防止多线程重复执行
                updateProductSpecialPriceRunning = true;
            }
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // A synchronous call. The whole method runs on the caller's thread, and awaiting
                // Task.CompletedTask only gives it the async signature.
                ProductBusiness.UpdateCacheProductSpecialPrice();
                LogUtil.Info("特价商品缓存更新完成...");
            }
            catch (Exception exp)
            {
                LogUtil.Error(exp, "定时更新商品库特价异常");
            }
            finally
            {
                // Cleared in finally, so a failed refresh does not block later ones.
                updateProductSpecialPriceRunning = false;
                LogUtil.Info($"定时更新商品特价信息耗时：{sw.ElapsedMilliseconds}");
                sw.Stop();
            }

            await Task.CompletedTask;
        }
    }
}
