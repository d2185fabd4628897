/*
 * Provides a shared data-access base for business classes over one SQLite database file in the app
 * data directory, using sqlite-net's async connection. Each instance opens its own connection on
 * the first GetDb call, and every insert, update, delete, query, paging and transaction helper
 * goes through that connection. ExecuteMultipleSqlNoneQuery strips comments from a script, splits
 * it into statements at line-ending semicolons and runs them, inside one transaction by default.
 * DefaultEntity fills a new entity's primary key and well-known columns by reflection, using a
 * table-mapping cache shared by all instances. Small helpers also build config rows, hand business
 * logs to LogBusiness and raise message exceptions.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Microsoft.Maui.Storage;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System.Text.RegularExpressions;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using SQLite;
namespace DALLALIN.RENRIRA.AndroidBusiness;

public abstract class BaseBusiness
{
    /// <summary>
    /// Static, so every subclass instance points at the same database file; DbPath exposes it
    /// read-only.
    /// </summary>
    private static string _dbPath = Path.Combine(FileSystem.Current.AppDataDirectory, "renrira_db.db3");
    /// <summary>
    /// Per-instance connection, null until the first GetDb call creates it.
    /// </summary>
    SQLiteAsyncConnection _db;

    /// <summary>
    /// 数据库对象
    /// </summary>
    public static string DbPath => _dbPath;

    /// <summary>
    /// Creates the connection once per instance and reuses it afterwards; ReadWrite plus Create
    /// makes the file if it is missing, and the final true tells sqlite-net to store DateTime
    /// values as ticks.
    /// </summary>
    protected SQLiteAsyncConnection GetDb()
    {
        if (_db == null)
        {
            _db = new SQLiteAsyncConnection(_dbPath,
                SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.NoMutex | SQLiteOpenFlags.SharedCache, true);
        }
        return _db;
    }

    /// <summary>
    /// 将多个分割SQL语句的分号去掉并且执行
    /// </summary>
    public async Task<int> ExecuteMultipleSqlNoneQuery(string sql, bool useTran = true)
    {
        var listSql = new List<string>();
        // The first pattern removes block comments whose body has no '*' or '/'; the second lazily
        // removes any remaining block comment, including ones spanning several lines.
        sql = Regex.Replace(sql, @"/\*([^\*/])*\*/", string.Empty);
        sql = Regex.Replace(sql, @"/\*[\w\W]*?\*/", String.Empty);
        // Statement boundaries are only recognised at line ends, so two statements sharing one
        // line stay joined as one string.
        var sqlArr = sql.Split('\n');
        var strbuilder = new StringBuilder();
        foreach (var item in sqlArr)
        {
            var itemTrim = item.Trim();//空格去除
            // Whole-line comments starting with --, // or # are dropped before any joining.
            if (itemTrim.IsNullOrEmpty() || itemTrim.StartsWith("--") || itemTrim.StartsWith("//") || itemTrim.StartsWith("#")) continue;
            // Only a "-- " with a trailing space counts as an end-of-line comment; everything
            // after the first "--" is cut, and the cut text is not trimmed again, so the ';' test
            // below sees any space left before the comment.
            if (itemTrim.Contains("-- "))
            {
                itemTrim = itemTrim.Split("--")[0];
            }
            // A line ending in ';' closes the current statement; other lines are appended with a
            // space, e.g. "CREATE TABLE t(", "id INT", ");" become "CREATE TABLE t( id INT );".
            if (itemTrim.EndsWith(";"))//用';'分隔语句
            {
                strbuilder.Append(itemTrim);
                //添加到List
                listSql.Add(strbuilder.ToString());
                //清空拼接的语句
                strbuilder.Clear();
                continue;
            }
            //不等于';'的话，拼接
            strbuilder.Append(itemTrim).Append(' ');
        }
        //添加没有加进去的
        if (strbuilder.Length > 0)
        {
            listSql.Add(strbuilder.ToString());
            strbuilder.Clear();
        }
        listSql.RemoveAll(t => t.IsNullOrWhiteSpace());

        int result = 0;
        if (!listSql.IsNullOrEmpty())
        {
            // The transactional path runs each statement synchronously on the transaction's
            // connection; rethrowing makes RunInTransactionAsync roll back, so either all
            // statements apply or none do.
            if (useTran)
            {
                await ExecuteForTran(db =>
                {
                    foreach (var item in listSql)
                    {
                        try
                        {
                            result += db.Execute(item);
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Error("执行SQL错误,sql:" + item, ex);
                            throw;
                        }
                    }
                });
            }
            else
            {
                // Without a transaction each statement commits on its own, so a failure stops the
                // rest but leaves earlier statements applied.
                foreach (var item in listSql)
                {
                    try
                    {
                        result += await Execute(item);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Error("执行SQL错误,sql:" + item, ex);
                        throw;
                    }
                }
            }
        }
        // Sum of the affected-row counts of all statements; 0 when the script held no statements.
        return result;
    }

    /// <summary>
    /// 插入，返回更新行数
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="model"></param>
    /// <returns></returns>
    public async Task<int> Insert<T>(T model) where T : BaseEntity, new()
    {
        // Returns sqlite-net's count of inserted rows.
        return await GetDb().InsertAsync(model);
    }

    protected void WriteBizLog(LogVModel logVModel)
    {
        // The task from WriteAsync is not awaited, so this method does not wait for the log write
        // or observe its errors.
        LogBusiness.Instance.WriteAsync(logVModel);
    }
    /// <summary>
    /// Packs the arguments into a LogVModel; omitted text fields stay empty strings and amount
    /// stays 0.
    /// </summary>
    protected void WriteBizLog(LogAction action, ModuleKeyCode module, string logInfo, 
        string authNo = "", string tradeNo = "", decimal amount = 0,
        string productNo = "", string specId = "", string productName = "", string specName = "")
    {
        WriteBizLog(new LogVModel(){
            Action = action,
            Amount = amount,
            ProductNo = productNo,
            SpecId = specId,
            SpecName = specName,
            AuthNo = authNo,
            LogInfo = logInfo,
            Module = module,
            ProductName = productName,
            TradeNo = tradeNo
        });
    }

    /// <summary>
    /// 插入多行，返回更新行数
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="models"></param>
    /// <returns></returns>
    public async Task<int> Insert<T>(List<T> models) where T : BaseEntity, new()
    {
        return await GetDb().InsertAllAsync(models);
    }

    /// <summary>
    /// 插入或更新
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="model"></param>
    /// <returns></returns>
    public async Task<int> InsertOrReplace<T>(T model) where T : BaseEntity, new()
    {
        // Replaces any existing row with the same primary key, otherwise inserts.
        return await GetDb().InsertOrReplaceAsync(model);
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="model"></param>
    /// <returns></returns>
    public Task<int> Save<T>(T model) where T : BaseEntity, new()
    {
        // Same as InsertOrReplace, so saving never fails on an existing key.
        return this.InsertOrReplace(model);
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="model"></param>
    /// <returns></returns>
    public async Task<int> Update<T>(T model) where T : BaseEntity, new()
    {
        return await GetDb().UpdateAsync(model);
    }

    /// <summary>
    /// 更新多行，返回更新行数
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="models"></param>
    /// <returns></returns>
    public async Task<int> Update<T>(List<T> models) where T : BaseEntity, new()
    {
        // A null or empty list returns 0 without touching the database.
        if (models.IsNullOrEmpty()) return 0;
        return await GetDb().UpdateAllAsync(models);
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="model"></param>
    /// <returns></returns>
    public async Task<int> Delete<T>(T model) where T : BaseEntity, new()
    {
        return await GetDb().DeleteAsync(model);
    }

    public async Task<int> Delete<T>() where T : BaseEntity, new()
    {
        // Deletes every row of T's table.
        return await GetDb().DeleteAllAsync<T>();
    }

    /// <summary>
    /// 执行SQL
    /// </summary>
    /// <param name="sql"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public async Task<int> Execute(string sql, params object[] args)
    {
        if (sql.ToLower().Trim().StartsWith("select"))
        {
            return await GetDb().ExecuteAsync(sql, args);
        }
        else
        {
            return await GetDb().ExecuteAsync(sql, args);
        }
    }

    /// <summary>
    /// 根据主键查询
    /// </summary>
    /// <param name="pk"></param>
    /// <param name="forceError"></param>
    /// <param name="errMsg"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public async Task<T?> Get<T>(object pk, bool forceError = false, string errMsg = "") where T : BaseEntity, new()
    {
        // FindAsync yields null when no row has that key; with forceError set, a missing row
        // throws a message exception carrying errMsg instead.
        var model = await GetDb().FindAsync<T>(pk);
        ThrowMsgExIF(forceError && model == null, errMsg);
        return model;
    }

    /// <summary>
    /// 执行查询语句(返回第一行第一列的值)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="query"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public Task<T> ExecuteScalar<T>(string query, params object[] args)
    {
        return GetDb().ExecuteScalarAsync<T>(query, args);
    }

    /// <summary>
    /// 执行自定义查询
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="query"></param>
    /// <returns></returns>
    public Task<List<T>> Query<T>(string query, params object[] args) where T : new()
    {
        return GetDb().QueryAsync<T>(query, args);
    }

    /// <summary>
    /// 查询数据库的第一行
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="query"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public async Task<T?> FirstOrDefault<T>(string query, params object[] args) where T : new()
    {
        if (query.IsNullOrWhiteSpace()) return default;
        // Case-insensitive check for " limit " with spaces on both sides; without it, e.g. "SELECT
        // * FROM t" becomes "SELECT * FROM t LIMIT 1".
        if (!query.Contains(" limit ", StringComparison.CurrentCultureIgnoreCase))
        {
            query += " LIMIT 1";
        }
        return (await this.Query<T>(query, args)).FirstOrDefault();
    }

    /// <summary>
    /// 使用原始查询，执行分页，这个需要自己写所有的 后面参数
    /// </summary>
    /// <param name="query"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public Task<List<T>> Query<T>(string query, int pageIndex, int pageSize, params object[] args) where T : new()
    {
        var db = GetDb();
        // pageIndex is 1-based: page 3 with size 20 gives "LIMIT 40,20", skipping 40 rows and
        // taking 20, so the query must not carry its own LIMIT.
        var sql = $"{query} LIMIT {(pageIndex - 1) * pageSize},{pageSize}";
        return db.QueryAsync<T>(sql, args);
    }

    /// <summary>
    /// 分页查询
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="pageIndex"></param>
    /// <param name="pageSize"></param>
    /// <returns></returns>
    public Task<List<T>> Query<T>(int pageIndex, int pageSize) where T : BaseEntity, new()
    {
        // Same 1-based paging as above, expressed as Skip/Take on the table so no SQL text is
        // needed.
        return GetDb().Table<T>().Skip((pageIndex - 1) * pageSize).Take(pageSize).ToListAsync();
    }

    /// <summary>
    /// 查询列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="predicate"></param>
    /// <returns></returns>
    public Task<List<T>> Query<T>(Expression<Func<T, bool>> predicate) where T : BaseEntity, new()
    {
        return GetDb().Table<T>().Where(predicate).ToListAsync();
    }

    /// <summary>
    /// 查询列表带排序字段
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="predicate"></param>
    /// <param name="orderBy"></param>
    /// <param name="asc"></param>
    /// <returns></returns>
    public Task<List<T>> Query<T>(Expression<Func<T, bool>> predicate, Expression<Func<T, object>> orderBy, bool asc = true) where T : BaseEntity, new()
    {
        var db = GetDb();
        // The same filter is used for both directions; only the ordering call changes.
        if (asc)
        {
            return db.Table<T>().Where(predicate).OrderBy(orderBy).ToListAsync();
        }
        return db.Table<T>().Where(predicate).OrderByDescending(orderBy).ToListAsync();
    }

    /// <summary>
    /// 查询列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public Task<List<T>> Query<T>() where T : BaseEntity, new()
    {
        return GetDb().Table<T>().ToListAsync();
    }

    /// <summary>
    /// 获取单条数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="predicate"></param>
    /// <returns></returns>
    public Task<T?> Get<T>(Expression<Func<T, bool>> predicate) where T : BaseEntity, new()
    {
        // Returns the first matching row, or null when nothing matches.
        return GetDb().Table<T>().Where(predicate).FirstOrDefaultAsync();
    }

    /// <summary>
    /// 使用sql更新或删除
    /// </summary>
    /// <param name="sql"></param>
    /// <returns>返回受影响的行数</returns>
    public Task<int> ExecuteNoneQuery(string sql, params object[] ps)
    {
        return GetDb().ExecuteAsync(sql, ps);
    }

    /// <summary>
    /// 执行事务，需要返回一个回调，用于执行非数据库的操作语句
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public async Task ExecuteForTran(Func<SQLiteConnection, Action> action)
    {
        Action commitAfterAction = null;
        try
        {
            await GetDb().RunInTransactionAsync((dbTran) =>
            {
                // Captured in the outer local so it can be run after RunInTransactionAsync
                // completes.
                commitAfterAction = action?.Invoke(dbTran);
            });
        }
        catch (Exception ex)
        {
            LogUtil.Error("执行事务错误！", ex);
            throw;
        }

        try
        {
            // Reached only on a committed transaction, since failures above rethrow; errors here
            // are logged and swallowed because the data is already committed.
            commitAfterAction?.Invoke();
        }
        catch (Exception ex)
        {
            LogUtil.Error("执行afterCommitAction错误", ex);
        }
    }

    /// <summary>
    /// Same transaction wrapper without a post-commit step; an exception from the action rolls
    /// back, is logged and rethrown.
    /// </summary>
    public async Task ExecuteForTran(Action<SQLiteConnection> action)
    {
        try
        {
            await GetDb().RunInTransactionAsync((dbTran) =>
            {
                action?.Invoke(dbTran);
            });
        }
        catch (Exception ex)
        {
            LogUtil.Error("执行事务错误！", ex);
            throw;
        }
    }

    public async Task ExecuteForBatch(Action<SQLiteAsyncConnection> action)
    {
        // Runs the action on a thread-pool thread with the async connection; an exception is
        // logged and rethrown, so it surfaces at the caller's await.
        await Task.Run(() =>
        {
            try
            {
                var db = GetDb();
                action?.Invoke(db);
            }
            catch (Exception ex)
            {
                LogUtil.Error("批量执行错误！", ex);
                throw;
            }

        });

    }

    /// <summary>
    /// 生成Id
    /// </summary>
    /// <returns></returns>
    public long GenerateId()
    {
        // Used by DefaultEntity to fill long and string primary keys.
        return SnowFlakeUtil.GetId();
    }

    /// <summary>
    /// 新建一个带默认插入数据值的实体类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    protected T DefaultEntity<T>() where T : BaseEntity, new()
    {
        // Fills each mapped column by type and name: long or string keys get a new id, the
        // deleteFlag column gets 0, strings get tenant, time, worker number or empty text, and
        // DateTime columns get now or NullDate; other types keep their defaults.
        var map = GetMapping(typeof(T));
        var model = Activator.CreateInstance<T>();
        var type = model.GetType();
        foreach (var column in map.Columns)
        {
            if (column.IsPK)
            {
                //为主键赋值
                if (column.PropertyInfo.PropertyType == typeof(long))
                {
                    type.GetProperty(column.PropertyName)
                        .SetValue(model, GenerateId());
                }
                else if (column.PropertyInfo.PropertyType == typeof(string))
                {
                    type.GetProperty(column.PropertyName)
                        .SetValue(model, GenerateId().ToStr());
                }
                // Primary keys of other types are left at their default value.
                continue;
            }

            if (column.Name == "deleteFlag")
            {
                type.GetProperty(column.PropertyName)
                    .SetValue(model, 0);
                continue;
            }
            if (column.PropertyInfo.PropertyType == typeof(string))
            {
                // String columns are matched by property name here, while deleteFlag and the
                // DateTime branch below match on the database column name.
                if (column.PropertyName == "tenantId" || column.PropertyName == "TenantId")
                {
                    type.GetProperty(column.PropertyName)
                        .SetValue(model, BusinessConsts.TenantId);
                    continue;
                }
                if (column.PropertyName == "createDate" || column.PropertyName == "modifyDate"
                    || column.PropertyName == "setDate" || column.PropertyName == "operateTime")
                {
                    type.GetProperty(column.PropertyName)
                        .SetValue(model, DateTimeExtend.ToDateTimeString(DateTime.Now));
                }
                else if (column.PropertyName == "createUser" || column.PropertyName == "modifyUser")
                {
                    type.GetProperty(column.PropertyName)
                        .SetValue(model, BusinessConsts.Worker?.No ?? "");
                }
                else
                {
                    type.GetProperty(column.PropertyName)
                        .SetValue(model, string.Empty);
                }
                continue;
            }
            if (column.PropertyInfo.PropertyType == typeof(DateTime))
            {
                if (column.Name == "createDate" || column.Name == "modifyDate"
                    || column.Name == "setDate" || column.Name == "operateTime")
                {
                    type.GetProperty(column.PropertyName)
                        .SetValue(model, DateTime.Now);
                }
                else
                {
                    // Non-audit DateTime columns get the shared NullDate value rather than
                    // DateTime's default.
                    type.GetProperty(column.PropertyName)
                        .SetValue(model, BusinessConsts.NullDate);
                }
            }
        }

        return model;
    }

    /// <summary>
    /// Shared by all instances and keyed by the type's full name, so a mapping is built once per
    /// entity type.
    /// </summary>
    private static readonly Dictionary<string, SQLite.TableMapping> _mappings = new();

    /// <summary>
    /// Under a lock, returns the cached mapping; it is rebuilt only when non-None flags are passed
    /// and differ from the cached ones, so a None call returns whatever was cached.
    /// </summary>
    public SQLite.TableMapping GetMapping(Type type, CreateFlags createFlags = CreateFlags.None)
    {
        var key = type.FullName;
        lock (_mappings)
        {
            if (_mappings.TryGetValue(key, out var map))
            {
                if (createFlags != CreateFlags.None && createFlags != map.CreateFlags)
                {
                    map = new SQLite.TableMapping(type, createFlags);
                    _mappings[key] = map;
                }
                return map;
            }
            else
            {
                map = new SQLite.TableMapping(type, createFlags);
                _mappings.Add(key, map);
                return map;
            }
        }
    }

    /// <summary>
    /// Memoises IsBaseTableType results per type full name, so the reflection walk runs once per
    /// type.
    /// </summary>
    private static readonly Dictionary<string, bool> _extendBaseEntitys = new Dictionary<string, bool>();
    /// <summary>
    /// 检查类型是否来自BaseEntity
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    protected bool IsExtendBaseEntity(Type type)
    {
        var key = type.FullName;
        if (_extendBaseEntitys.ContainsKey(key))
        {
            return _extendBaseEntitys[key];
        }

        if (IsBaseTableType(type))
        {
            _extendBaseEntitys[key] = true;
            return true;
        }

        _extendBaseEntitys[key] = false;
        return false;
    }

    /// <summary>
    /// 是否数据库表
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    protected bool IsBaseTableType(Type? type)
    {
        // Walks up the base-type chain, returning true on reaching BaseEntity and false at the
        // first type lacking an exact TableAttribute; e.g. a [Table] class deriving from
        // BaseEntity gives true, while an unattributed subclass gives false at once.
        if (type == null) return false;
        while (type != null)
        {
            if (type == typeof(DALLALIN.RENRIRA.AndroidModel.BaseEntity)) return true;
            if (type.GetCustomAttributes(true).FirstOrDefault(t => t.GetType() == typeof(SQLite.TableAttribute)).IsNull()) break;
            type = type.BaseType;
        }
        return false;
    }

    /// <summary>
    /// 生成配置实体
    /// </summary>
    /// <param name="group"></param>
    /// <param name="keys"></param>
    /// <param name="values"></param>
    /// <returns></returns>
    public Config BuildConfigValue(string group, string keys, string values)
    {
        // Each config row gets a fresh id and the current tenant; if filling fails the error is
        // logged and the partly filled object is still returned.
        var config = new Config();
        try
        {
            config.Id = SnowFlakeUtil.GetIdStr();
            config.Group = group;
            config.TenantId = BusinessConsts.TenantId;
            config.Keys = keys;
            config.Values = values;
        }
        catch (Exception ex)
        {
            DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Error(ex, "保存配置中的键和值异常");
        }

        return config;
    }

    /// <summary>
    /// 抛出异常
    /// </summary>
    /// <param name="msg"></param>
    /// <exception cref="Exception"></exception>
    protected void ThrowMsgEx(string msg)
    {
        // Wraps the message via MessageException.GetException so callers receive a message
        // exception rather than a plain one.
        throw MessageException.GetException(msg);
    }

    /// <summary>
    /// 抛出信息异常
    /// </summary>
    /// <param name="isThrow"></param>
    /// <param name="msg"></param>
    /// <exception cref="MessageException"></exception>
    protected void ThrowMsgExIF(bool isThrow, string msg)
    {
        // Lets callers guard a condition in one line, as Get does for a missing row.
        if (isThrow)
        {
            ThrowMsgEx(msg);
        }
    }
}
