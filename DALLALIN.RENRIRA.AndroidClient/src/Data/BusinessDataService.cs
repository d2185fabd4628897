/*
 * Builds the filter choices for the report pages from BusinessDataCache and turns the chosen
 * values back into query arguments. Each list method maps cached entities to SelectedItem pairs
 * and puts an "all" entry first, whose value is empty or, for enum lists, "0". Filter and
 * EnumFilter map those values back to null, so the query skips that condition. OperationLog and
 * SaleSummary then ask the log and sale report business singletons for one page plus a row count,
 * which becomes a page count.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Options;

namespace DALLALIN.RENRIRA.AndroidClient.Data;

/// <summary>
/// 应用层数据管理中心
/// </summary>
public class BusinessDataService
{
    /// <summary>
    /// The static initializer builds a ThemeInfo only to read its folder name, so the theme name
    /// starts as "Default".
    /// </summary>
    public static string CurrentThemeNane { get; set; } = ThemeStaticConst().ThemeFolderName;
    /// <summary>
    /// Returns a new ThemeInfo on each call, with ThemeFolderName set to "Default".
    /// </summary>
    static ThemeInfo ThemeStaticConst()
    {
        ThemeInfo themeInfo = new ThemeInfo();
        themeInfo.ThemeFolderName = "Default";
        return themeInfo;
    }

    #region 报表的筛选项

    /// <summary>
    /// 员工可查看的门店，首项为全部（值为空）
    /// </summary>
    public async Task<List<SelectedItem>> GetStores()
    {
        // Prepend runs after the mapping, so the all entry stays first however many stores the
        // cache returns, and a null store list still yields that one entry.
        var stores = await BusinessDataCache.Cache.LoadAreaStoreList() ?? new List<WorkerAreaInfo>();
        return stores.Select(x => new SelectedItem(x.Id, x.Name)).Prepend(new SelectedItem("", "全部门店")).ToList();
    }

    /// <summary>
    /// 商品品牌，首项为全部（值为空）
    /// </summary>
    public List<SelectedItem> GetBrands()
    {
        // Brands, warehouses, pay modes and suppliers are read straight from cache properties with
        // no await, unlike stores and workers, which are loaded asynchronously.
        var brands = BusinessDataCache.Cache.Brands ?? new List<ProductBrand>();
        return brands.Select(x => new SelectedItem(x.Id, x.Name)).Prepend(new SelectedItem("", "全部品牌")).ToList();
    }

    /// <summary>
    /// 仓库，首项为全部（值为空）
    /// </summary>
    public List<SelectedItem> GetWarehouses()
    {
        var warehouses = BusinessDataCache.Cache.Warehouses ?? new List<Warehouse>();
        // Warehouses show their No, not a name, as the visible text.
        return warehouses.Select(x => new SelectedItem(x.Id, x.No)).Prepend(new SelectedItem("", "全部仓库")).ToList();
    }

    /// <summary>
    /// 员工（值为员工编码），首项为全部（值为空）
    /// </summary>
    public async Task<List<SelectedItem>> GetWorkers()
    {
        // A null worker list still yields the all entry, so index 0 exists for GetWorkers(string),
        // which relabels it.
        var workers = await BusinessDataCache.Cache.GetAllWorkers() ?? new List<Worker>();
        return workers.Select(x => new SelectedItem(x.No, x.Name)).Prepend(new SelectedItem("", "全部")).ToList();
    }

    /// <summary>
    /// 商品类别树（全部展开），根为全部类别（Key 为空）
    /// </summary>
    public List<TreeViewItem<TreeData>> GetCategoryTree()
    {
        // Node builds a subtree by recursing into every category whose ParentId equals the node's
        // Id, scanning the whole list once per node.
        var categories = BusinessDataCache.Cache.Catgories ?? new List<ProductCategory>();
        CategoryTreeNodeModel Node(ProductCategory x) => new CategoryTreeNodeModel
        {
            Id = x.Id,
            Name = x.Name,
            Children = categories.FindAll(c => c.ParentId == x.Id).Select(Node).ToList()
        };
        TreeViewItem<TreeData> Item(TreeData x) => new TreeViewItem<TreeData>(x) { Text = x.Title, IsExpand = true, Items = x.Children.Select(Item).ToList() };
        // A root is any category whose ParentId matches no category Id, so a null ParentId and one
        // pointing at a missing category both count. Example: A (no parent), B (parent A) and C
        // (parent X, absent) give roots A and C, with B under A.
        var roots = categories.FindAll(x => !categories.Any(c => c.Id == x.ParentId)).Select(Node).ToList();
        // All roots hang under one synthetic node whose Id is left unset, so choosing it carries
        // no category key.
        return new List<TreeViewItem<TreeData>> { Item(new TreeData(new CategoryTreeNodeModel { Name = "全部类别", Children = roots })) };
    }

    /// <summary>
    /// 当前员工可否查看进价（成本）
    /// </summary>
    public bool HasPurPriceAuth() => BusinessDataCache.Cache.WorkerPriceAuth("purprice", "view", "price");

    #endregion

    #region 销售报表

    /// <summary>
    /// 员工（值为员工编码），首项为给定文字的全部（值为空）
    /// </summary>
    public async Task<List<SelectedItem>> GetWorkers(string all)
    {
        var workers = await GetWorkers();
        // Only the first item of the freshly built list is relabelled, so the cache is untouched
        // and its value stays empty.
        workers[0].Text = all;
        return workers;
    }

    /// <summary>
    /// 支付方式（值为编码），首项为全部（值为空）
    /// </summary>
    public List<SelectedItem> GetPayModes()
    {
        var payModes = BusinessDataCache.Cache.PayTypes ?? new List<PayMode>();
        // Pay modes use No as the value, which OrderParam later passes through Filter as
        // PayModeNo.
        return payModes.Select(x => new SelectedItem(x.No, x.Name)).Prepend(new SelectedItem("", "全部支付方式")).ToList();
    }

    /// <summary>
    /// 供应商，首项为全部（值为空）
    /// </summary>
    public List<SelectedItem> GetSuppliers()
    {
        var suppliers = BusinessDataCache.Cache.Suppliers ?? new List<Supplier>();
        return suppliers.Select(x => new SelectedItem(x.Id, x.Name)).Prepend(new SelectedItem("", "全部供应商")).ToList();
    }

    /// <summary>
    /// 订单来源，"4"为全部
    /// </summary>
    public List<SelectedItem> GetOrderSources() => [new("4", "全部来源"), new("0", "收银机"), new("1", "微店"), new("2", "团购")];

    /// <summary>
    /// 订单状态：0 正常，1 作废
    /// </summary>
    public List<SelectedItem> GetOrderStatuses() => [new("0", "正常"), new("1", "作废")];

    /// <summary>
    /// 操作日志的操作（值为枚举名），首项为全部（值为"0"）
    /// </summary>
    public List<SelectedItem> GetLogActions() => EnumItems<LogAction>("全部操作");

    /// <summary>
    /// 操作日志的模块（值为枚举名），首项为全部（值为"0"）
    /// </summary>
    public List<SelectedItem> GetLogModules() => EnumItems<ModuleKeyCode>("全部模块");

    /// <summary>
    /// Value and text are both the enum name, and the all entry uses "0" rather than empty; Filter
    /// treats both as no filter, and EnumFilter hands any other value to Enum.Parse, which throws
    /// on a name the enum lacks.
    /// </summary>
    private static List<SelectedItem> EnumItems<TEnum>(string all) where TEnum : struct, Enum
    {
        return Enum.GetNames<TEnum>().Distinct().Select(x => new SelectedItem(x, x)).Prepend(new SelectedItem("0", all)).ToList();
    }

    /// <summary>
    /// 枚举的筛选值（枚举名）；全部为 null
    /// </summary>
    public static TEnum? EnumFilter<TEnum>(string value) where TEnum : struct, Enum => Filter(value) == null ? null : Enum.Parse<TEnum>(value);

    /// <summary>
    /// 筛选值：空或"0"为全部（不筛选）
    /// </summary>
    public static string Filter(string value) => string.IsNullOrEmpty(value) || value == "0" ? null : value;

    /// <summary>
    /// 订单的条件：日期、收银员、支付方式、来源（"4"为全部）与状态（"1"为作废）
    /// </summary>
    public static SaleReportParam OrderParam(DateTime beginTime, DateTime endTime, string cashier, string postWay, string orderSource, string orderStatus) => new()
    {
        BeginTime = beginTime,
        EndTime = endTime,
        WorkerNo = Filter(cashier),
        PayModeNo = Filter(postWay),
        OrderSource = string.IsNullOrEmpty(orderSource) || orderSource == "4" ? null : (OrderSource)int.Parse(orderSource),
        Invalid = orderStatus == "1",
    };

    /// <summary>
    /// 操作日志的一页（汇总或明细）与页数；操作员、模块（枚举名）与操作（枚举名）为全部时不筛选
    /// </summary>
    public async Task<(List<T> rows, int pageCount)> OperationLog<T>(DateTime beginTime, DateTime endTime, string worker, string module, string action, bool summary,
        int pageIndex, int pageSize) where T : new()
    {
        // The three filters are reduced once so the page query and the count query use identical
        // conditions.
        var (workerNo, moduleCode, logAction) = (Filter(worker), EnumFilter<ModuleKeyCode>(module), EnumFilter<LogAction>(action));
        var rows = await LogBusiness.Instance.QueryLog<T>(beginTime, endTime, workerNo, moduleCode, logAction, summary, pageIndex, pageSize);
        var count = await LogBusiness.Instance.CountLog(beginTime, endTime, workerNo, moduleCode, logAction, summary);
        // Page count is ceiling division: 45 rows at 20 per page gives (45 + 19) / 20 = 3, zero
        // rows gives 0, and a pageSize of 0 throws DivideByZeroException.
        return (rows, (count + pageSize - 1) / pageSize);
    }

    /// <summary>
    /// 销售汇总的一页、合计行与页数
    /// </summary>
    public async Task<(List<T> rows, T sum, int pageCount)> SaleSummary<T>(SaleReportParam param, SaleSummaryType type, int pageIndex, int pageSize) where T : new()
    {
        var business = SaleReportBusiness.Instance;
        var rows = await business.QuerySaleSummary<T>(param, type, pageIndex, pageSize);
        // The total row comes from the same query with SaleSummaryType.None and no paging, taking
        // its first row; an empty result gives a new T with default values, so the caller always
        // gets a total row.
        var sum = (await business.QuerySaleSummary<T>(param, SaleSummaryType.None)).FirstOrDefault() ?? new T();
        var count = await business.CountSaleSummary(param, type);
        // Pages are counted by the same rounding-up division as in OperationLog.
        return (rows, sum, (count + pageSize - 1) / pageSize);
    }

    #endregion
}
