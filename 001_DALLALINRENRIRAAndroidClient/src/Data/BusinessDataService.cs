using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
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
        var stores = await BusinessDataCache.Cache.LoadAreaStoreList() ?? new List<WorkerAreaInfo>();
        return stores.Select(x => new SelectedItem(x.Id, x.Name)).Prepend(new SelectedItem("", "全部门店")).ToList();
    }

    /// <summary>
    /// 商品品牌，首项为全部（值为空）
    /// </summary>
    public List<SelectedItem> GetBrands()
    {
        var brands = BusinessDataCache.Cache.Brands ?? new List<ProductBrand>();
        return brands.Select(x => new SelectedItem(x.Id, x.Name)).Prepend(new SelectedItem("", "全部品牌")).ToList();
    }

    /// <summary>
    /// 仓库，首项为全部（值为空）
    /// </summary>
    public List<SelectedItem> GetWarehouses()
    {
        var warehouses = BusinessDataCache.Cache.Warehouses ?? new List<Warehouse>();
        return warehouses.Select(x => new SelectedItem(x.Id, x.No)).Prepend(new SelectedItem("", "全部仓库")).ToList();
    }

    /// <summary>
    /// 员工（值为员工编码），首项为全部（值为空）
    /// </summary>
    public async Task<List<SelectedItem>> GetWorkers()
    {
        var workers = await BusinessDataCache.Cache.GetAllWorkers() ?? new List<Worker>();
        return workers.Select(x => new SelectedItem(x.No, x.Name)).Prepend(new SelectedItem("", "全部")).ToList();
    }

    /// <summary>
    /// 商品类别树（全部展开），根为全部类别（Key 为空）
    /// </summary>
    public List<TreeViewItem<TreeData>> GetCategoryTree()
    {
        var categories = BusinessDataCache.Cache.Catgories ?? new List<ProductCategory>();
        CategoryTreeNodeModel Node(ProductCategory x) => new CategoryTreeNodeModel
        {
            Id = x.Id,
            Name = x.Name,
            Children = categories.FindAll(c => c.ParentId == x.Id).Select(Node).ToList()
        };
        TreeViewItem<TreeData> Item(TreeData x) => new TreeViewItem<TreeData>(x) { Text = x.Title, IsExpand = true, Items = x.Children.Select(Item).ToList() };
        var roots = categories.FindAll(x => !categories.Any(c => c.Id == x.ParentId)).Select(Node).ToList();
        return new List<TreeViewItem<TreeData>> { Item(new TreeData(new CategoryTreeNodeModel { Name = "全部类别", Children = roots })) };
    }

    /// <summary>
    /// 当前员工可否查看进价（成本）
    /// </summary>
    public bool HasPurPriceAuth() => BusinessDataCache.Cache.WorkerPriceAuth("purprice", "view", "price");

    #endregion
}
