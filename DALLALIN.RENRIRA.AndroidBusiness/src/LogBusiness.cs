/*
 * Records operator actions as rows in pos_log and reads them back, either as an upload queue or as
 * a filtered report. Each row is stamped with the current tenant, store, POS and worker from
 * BusinessConsts and starts with UploadStatus 0. QueryLog(limit) picks rows still at status 0,
 * fewest UploadErrors first, and UpdateLogSyncStatus writes the caller's updated rows back. The
 * report query and its row count share one SQL builder, LogSql, so both apply the same filters and
 * grouping.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;

namespace DALLALIN.RENRIRA.AndroidBusiness;

/// <summary>
/// 操作日志（pos_log），由操作日志上传任务上传
/// </summary>
public class LogBusiness : BaseBusiness
{
    #region 单例
    /// <summary>
    /// Guards only the first creation of the shared instance.
    /// </summary>
    private static object _lock = new object();

    private LogBusiness() { }

    private static LogBusiness _instance = null;
    public static LogBusiness Instance
    {
        get
        {
            // Double-checked: the unlocked test skips locking once the instance exists, and the
            // second test inside the lock stops two threads that both saw null from each creating
            // one.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new LogBusiness();
                    }
                }
            }
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// 写操作日志，失败只记录到文件日志
    /// </summary>
    public async Task WriteAsync(LogVModel logVModel)
    {
        // Any failure while building or inserting the row is written to the file log and
        // swallowed, so logging never breaks the operation being logged.
        try
        {
            // With no worker signed in, worker number and name are stored as empty strings rather
            // than null.
            var log = new Log()
            {
                Id = SnowFlakeUtil.GetIdStr(),
                TenantId = BusinessConsts.TenantId,
                StoreNo = BusinessConsts.StoreNo,
                PosNo = BusinessConsts.PosNo,
                WorkerNo = BusinessConsts.Worker?.No ?? "",
                WorkerName = BusinessConsts.Worker?.Name ?? "",
                Action = logVModel.Action,
                Module = logVModel.Module,
                LogInfo = logVModel.LogInfo,
                Amount = logVModel.Amount,
                AuthNo = logVModel.AuthNo,
                TradeNo = logVModel.TradeNo,
                ProductNo = logVModel.ProductNo,
                ProductName = logVModel.ProductName,
                SpecId = logVModel.SpecId,
                SpecName = logVModel.SpecName,
                CreateDate = DateTimeUtil.GetNowFormat(),
                UploadStatus = 0
            };
            await Insert(log);
        }
        catch (Exception e)
        {
            LogUtil.Error(e, "写操作日志异常");
        }
    }

    /// <summary>
    /// 写操作日志（不等待）
    /// </summary>
    public void Write(LogAction action, ModuleKeyCode module, string logInfo, string authNo = "", string tradeNo = "", decimal amount = 0)
    {
        // The task is not awaited, so the caller continues at once; WriteAsync catches its own
        // exceptions. Product and spec fields stay at their defaults.
        WriteAsync(new LogVModel()
        {
            Action = action,
            Module = module,
            LogInfo = logInfo,
            AuthNo = authNo,
            TradeNo = tradeNo,
            Amount = amount
        });
    }

    /// <summary>
    /// 待上传的日志，上传失败次数少的优先
    /// </summary>
    public async Task<List<Log>> QueryLog(int limit)
    {
        // All unsent rows are loaded, then sorted and trimmed in memory; e.g. limit 50 with 200
        // pending returns the 50 with the lowest error counts.
        var list = await Query<Log>(x => x.UploadStatus == 0);
        return list.OrderBy(x => x.UploadErrors).Take(limit).ToList();
    }

    /// <summary>
    /// 操作日志报表：时间在日期内，按操作员、模块、行为筛选；summary 时按操作员、模块、行为汇总次数与金额，
    /// 否则为日志明细，新的在前
    /// </summary>
    public Task<List<T>> QueryLog<T>(DateTime beginTime, DateTime endTime, string workerNo, ModuleKeyCode? module, LogAction? action, bool summary, int pageIndex, int pageSize) where T : new()
    {
        var (sql, args) = LogSql(beginTime, endTime, workerNo, module, action, summary);
        // Summary rows are ordered by their action count, detail rows by creation time with the
        // newest first.
        return Query<T>(sql + (summary ? " order by quantity desc" : " order by createDate desc"), pageIndex, pageSize, args.ToArray());
    }

    /// <summary>
    /// 操作日志报表的行数（分页用）
    /// </summary>
    public Task<int> CountLog(DateTime beginTime, DateTime endTime, string workerNo, ModuleKeyCode? module, LogAction? action, bool summary)
    {
        var (sql, args) = LogSql(beginTime, endTime, workerNo, module, action, summary);
        // Wrapping the query counts its result rows, so for a summary this is the number of
        // groups, not of log entries.
        return ExecuteScalar<int>($"select count(1) from ({sql})", args.ToArray());
    }

    private static (string, List<object>) LogSql(DateTime beginTime, DateTime endTime, string workerNo, ModuleKeyCode? module, LogAction? action, bool summary)
    {
        var sql = summary
            ? "select workerNo, workerName, module, action, count(1) as quantity, round(sum(amount), 2) as amount from pos_log"
            : "select * from pos_log";
        // Placeholders keep every filter value out of the SQL text; args must stay in the same
        // order as the ? marks appended below.
        sql += " where createDate >= ? and createDate <= ?";
        // The bounds cover both whole days, from the start of beginTime's day to the last second
        // of endTime's day, and are compared as text against createDate.
        var args = new List<object> { beginTime.ToString("yyyy-MM-dd 00:00:00"), endTime.ToString("yyyy-MM-dd 23:59:59") };
        if (!string.IsNullOrEmpty(workerNo))
        {
            sql += " and workerNo = ?";
            args.Add(workerNo);
        }
        // A null module or action means no filter; the enums are passed as their integer values.
        if (module != null)
        {
            sql += " and module = ?";
            args.Add((int)module);
        }
        if (action != null)
        {
            sql += " and action = ?";
            args.Add((int)action);
        }
        // Grouping is appended last so that every where clause comes before it.
        return (summary ? sql + " group by workerNo, module, action" : sql, args);
    }

    /// <summary>
    /// 保存日志的上传结果
    /// </summary>
    public Task<int> UpdateLogSyncStatus(List<Log> logList)
    {
        return Update(logList);
    }
}
