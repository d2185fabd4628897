/*
 * Uploads locally stored operation logs to the server in batches and records the result on each
 * log. Execute skips the run when the app is offline, when no worker is logged in, or when an
 * earlier run is still active. The active-run check uses a static flag shared across all
 * instances. UploadLog fetches a batch and hands a non-empty one to DoUpload, which posts it and
 * maps server IDs back to local logs by Id. Whatever the outcome, DoUpload saves the updated log
 * states through LogBusiness.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#nullable enable
namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks
{
    public class OperationLogUploadJob : BaseJob
    {
        /// <summary>
        /// Shared by every instance. Only the run that set it clears it.
        /// </summary>
        private static bool isRunning;

        public override async Task Execute()
        {
            // Records whether this call claimed the flag, so a skipped run never clears a flag
            // that a still-running upload owns.
            bool started = false;
            try
            {
                if (!BusinessConsts.Online)
                {
                    LogUtil.Debug("脱机状态，忽略本次订单上传任务", (Type)null);
                    return;
                }

                if (BusinessConsts.Worker == null)
                {
                    LogUtil.Debug("未登录，忽略本次订单上传任务", (Type)null);
                    return;
                }

                if (OperationLogUploadJob.isRunning)
                {
                    LogUtil.Debug("上传中，请稍后", (Type)null);
                    return;
                }

                OperationLogUploadJob.isRunning = true;
                started = true;
                // Each run uploads at most 30 logs.
                await this.UploadLog(30);
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "上传操作日志任务发生异常");
            }
            finally
            {
                LogUtil.Info("执行操作日志上传耗时<{0}>", (Type)null);
                if (started)
                    OperationLogUploadJob.isRunning = false;
            }
        }

        public async Task UploadLog(int limit)
        {
            LogUtil.Info("执行操作日志上传", (Type)null);
            try
            {
                List<Log> logList = await LogBusiness.Instance.QueryLog(limit);
                // A null or empty result skips the network call.
                if (!((IEnumerable<Log>)logList).IsNullOrEmpty<Log>())
                    await this.DoUpload(logList);
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "执行操作日志上传异常");
            }
        }

        public async Task DoUpload(List<Log> logList)
        {
            string orderJson = (string)null;
            try
            {
                LogUtil.Info("开始上传操作日志:" + logList.Count.ToString(), (Type)null);
                CommonApi commonApi = new CommonApi();
                // The anonymous object carries the list under a member named logList.
                UploadPosOperateLogResponse rs = await commonApi.UploadPosOperateLog(new { logList });
                int status = rs.Status;
                // Status 0 marks the whole batch failed, and status 1 means success with an ID
                // map. Any other value changes no log but still reaches the save in finally.
                if (status != 0)
                {
                    if (status == 1)
                    {
                        // IdMap maps a local Id to a server Id. For example, {"a":"s1"} with logs
                        // a and b gives a ServerId s1 and UploadStatus 1, while b only has its
                        // error count raised by one.
                        Dictionary<string, string> dictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(rs.IdMap);
                        foreach (Log log in logList)
                        {
                            if (dictionary.Keys.Contains(log.Id))
                            {
                                log.ServerId = dictionary[log.Id];
                                log.UploadStatus = 1;
                            }
                            else
                                log.UploadErrors = log.UploadErrors + 1;
                        }
                        return;
                    }
                }
                else
                {
                    foreach (Log log in logList)
                        log.UploadErrors = log.UploadErrors + 1;
                    return;
                }
            }
            catch (Exception ex)
            {
                await new CommonApi().BugReport(ex, "上传操作日志任务-doUpload发生异常");
                await new CommonApi().BugReport(new Exception(orderJson), "上传操作日志任务-doUpload发生异常订单内容");
                LogUtil.Error(ex, "上传操作日志任务-doUpload发生异常");
                // After an exception, every log in the batch gets one more error and a failure
                // message.
                foreach (Log log in logList)
                {
                    log.UploadErrors = log.UploadErrors + 1;
                    log.UploadMessage = "上传操作日志发生异常";
                }
            }
            finally
            {
                // This runs on every path, including the early returns, so all counters, IDs and
                // messages set above are saved.
                await LogBusiness.Instance.UpdateLogSyncStatus(logList);
            }
        }
    }
}
