/*
 * Browses the cached products with filters for keyword, brand, supplier, category and status, ten
 * per page. OnInitialized builds the option lists and a category tree whose first node, "all",
 * wraps an empty category. Search filters in memory, including every descendant of the chosen
 * category, and pages the result; filter and category changes return to page 1.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System;
using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/storeProducts")]
    public partial class StoreProducts : BasePage
    {
        #region

        [Inject]
        private NavigationManager navigationManager { get; set; }

        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        List<SelectedItem> productBrands = new List<SelectedItem>();

        /// <summary>
        /// Tree roots, with the all-categories node first.
        /// </summary>
        List<TreeViewItem<TreeData>> productCategory = new List<TreeViewItem<TreeData>>();

        List<SelectedItem> supplier = new List<SelectedItem>();

        List<ProductExt> listData = new List<ProductExt>();
        /// <summary>
        /// Matched against name substrings or an exact barcode or number.
        /// </summary>
        string keyword = "";
        /// <summary>
        /// Empty means all brands; the supplier filter works the same way.
        /// </summary>
        String selectBrandId = "";
        String selectSupplierId = "";
        
        /// <summary>
        /// The category starts as a TreeData wrapping a new node, not null.
        /// </summary>
        TreeData category = new TreeData(new CategoryTreeNodeModel());

        /// <summary>
        /// Paging starts on page 1 with 10 rows each, so page 3 covers rows 21 to 30.
        /// </summary>
        int pageSize = 10;
        int pageIndex = 1;

        /// <summary>
        /// Filled with -1 (all), 1, 3 and 4.
        /// </summary>
        List<SelectedItem> productStatus = new List<SelectedItem>();

        /// <summary>
        /// The status filter starts as the text "-1".
        /// </summary>
        String selectStatus = "-1";

        bool hideOtherPrice = false;

        bool hideVipOrice = false;
        /// <summary>
        /// The page count starts at 0 until results arrive.
        /// </summary>
        int pageCount = 0;
        /// <summary>
        /// This starts true, so the page begins in the loading state.
        /// </summary>
        bool isLoading = true;

        #endregion

        /// <summary>
        /// 全部类别，选中类别时含其下级
        /// </summary>
        List<ProductCategory> categories = new List<ProductCategory>();

        protected override void OnInitialized()
        {
            base.OnInitialized();
            var cache = BusinessDataCache.Cache;
            productBrands = new List<SelectedItem>() { new SelectedItem("", "全部品牌") };
            productBrands.AddRange((cache.Brands ?? new()).Select(x => new SelectedItem(x.Id, x.Name)));
            supplier = new List<SelectedItem>() { new SelectedItem("", "全部供应商") };
            supplier.AddRange((cache.Suppliers ?? new()).Select(x => new SelectedItem(x.Id, x.Name)));
            productStatus = new List<SelectedItem>() { new("-1", "全部状态"), new("1", "正常"), new("3", "停用"), new("4", "停购") };
            categories = cache.Catgories ?? new List<ProductCategory>();
            // Wraps the empty starting category, whose empty key means no filter.
            var all = new TreeViewItem<TreeData>(category) { Text = "全部类别" };
            productCategory = new List<TreeViewItem<TreeData>>() { all };
            // Roots are categories whose parent id is not among the categories.
            productCategory.AddRange(CategoryNodes(categories.FindAll(x => !categories.Exists(p => p.Id == x.ParentId)).Select(Node)).Select(TreeItem));
            Search();
        }

        /// <summary>
        /// 类别及其下级的树节点
        /// </summary>
        CategoryTreeNodeModel Node(ProductCategory x) => new CategoryTreeNodeModel() { Id = x.Id, Name = x.Name, Children = categories.FindAll(c => c.ParentId == x.Id).OrderBy(c => c.OrderNo).Select(Node).ToList() };

        static IEnumerable<TreeData> CategoryNodes(IEnumerable<CategoryTreeNodeModel> nodes) => nodes.Select(x => new TreeData(x));

        /// <summary>
        /// Built recursively, so every descendant becomes a nested item.
        /// </summary>
        static TreeViewItem<TreeData> TreeItem(TreeData data) => new TreeViewItem<TreeData>(data) { Text = data.Title, Items = data.Children?.Select(TreeItem).ToList() ?? new() };

        /// <summary>
        /// 类别树按层次展开成行（行、层次）
        /// </summary>
        static IEnumerable<(TreeViewItem<TreeData> Item, int Depth)> CategoryRows(IEnumerable<TreeViewItem<TreeData>> items, int depth)
            => items.SelectMany(x => CategoryRows(x.Items, depth + 1).Prepend((x, depth)));

        private Task OnCategoryClick(TreeViewItem<TreeData> item)
        {
            // Any category change starts again from page 1.
            category = item.Value;
            pageIndex = 1;
            Search();
            return Task.CompletedTask;
        }

        /// <summary>
        /// 1 shows yes; any other value shows no.
        /// </summary>
        static string Flag(int flag) => flag == 1 ? "是" : "否";

        private void OnFilter()
        {
            pageIndex = 1;
            Search();
        }

        private void GoPage(int index)
        {
            // Clamped to the range 1 to pageCount; with no results pageCount is 0 and the page
            // stays 1.
            pageIndex = Math.Clamp(index, 1, Math.Max(pageCount, 1));
            Search();
        }

        /// <summary>
        /// 按关键字、品牌、供应商、类别（含下级）与状态筛选本门店的商品，分页显示
        /// </summary>
        private void Search()
        {
            isLoading = true;
            // Collects the ids of the chosen category and all its descendants.
            var categoryIds = new HashSet<string>();
            void AddCategory(TreeData node)
            {
                categoryIds.Add(node.Key);
                foreach (var child in node.Children ?? Enumerable.Empty<TreeData>()) AddCategory(child);
            }
            // The all node has an empty key, so no category filter applies.
            if (!string.IsNullOrEmpty(category.Key))
            {
                AddCategory(category);
            }
            var text = keyword.Trim();
            // Every filter must match; an empty value for a filter lets every product through it.
            var result = (BusinessDataCache.Cache.ProductExts ?? new List<ProductExt>()).Where(x =>
                (text.Length == 0 || x.Name?.Contains(text) == true || x.BarCode == text || x.No == text)
                && (selectBrandId == "" || x.BrandId == selectBrandId)
                && (selectSupplierId == "" || x.SupplierId == selectSupplierId)
                && (categoryIds.Count == 0 || categoryIds.Contains(x.CategoryId))
                && (selectStatus == "-1" || x.Status.ToString() == selectStatus)).ToList();
            // Ceiling division: 25 products at 10 per page give 3 pages, and none give 0.
            pageCount = (result.Count + pageSize - 1) / pageSize;
            // Page 3 of 25 products skips 20 and takes the last 5.
            listData = result.Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList();
            isLoading = false;
        }
    }
}
