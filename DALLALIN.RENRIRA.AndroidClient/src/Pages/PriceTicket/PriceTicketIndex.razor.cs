/*
 * Drives the price-label page. The user filters the local sellable products by category and text,
 * then builds a print list of deep copies, each carrying its label count as text in Ext1. That
 * list is the shared TicketForPricePrintItem.SelectedProductCache, so it lasts across page visits.
 * Import opens a dialog that returns ready-made entries and replaces entries of the same spec; the
 * static SpecProducts, LabelProduct and LabelProducts helpers build such entries for the import
 * dialogs. Print fills missing special-price dates from specDate and queues a label job with the
 * saved template.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.Controls;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.TicketSetting;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Collections.Generic;
using ZXing;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    [Route("/priceticket-index")]
    public partial class PriceTicketIndex : BasePage, IDisposable
    {
        [Inject]
        NavigationManager navigationManager { get; set; }

        KeyboardComp keyboard;

        /// <summary>
        /// Current input; compared with lastSearchText so repeated filtering is skipped.
        /// </summary>
        string searchText = "";

        List<ProductCategory> subCategorys = new List<ProductCategory>();
        /// <summary>
        /// This has no initializer and no nullable annotation, so it is null until a category is
        /// assigned.
        /// </summary>
        ProductCategory subSelectedCategory;

        /// <summary>
        /// Null means all categories; a selected sub category takes precedence in Search.
        /// </summary>
        ProductCategory mainCategorySelected;

        /// <summary>
        /// The filtered view that is shown; Search replaces it with a new list and never edits
        /// allProducts.
        /// </summary>
        List<ProductExt> products = new List<ProductExt>();

        List<ProductExt> allProducts = new List<ProductExt>();

        /// <summary>
        /// Each entry's Ext1 holds its label count as text, read with ToInt(0).
        /// </summary>
        List<ProductExt> selectedProducts = new List<ProductExt>();

        /// <summary>
        /// AddMonths clamps the day to the target month's length, so a start on the 31st can land
        /// on the 30th or earlier.
        /// </summary>
        DateTime specDate = DateTime.Today.AddMonths(6);
      
        /// <summary>
        /// This is separate from searchText, so the two can differ once the input changes.
        /// </summary>
        String lastSearchText = "";

        string message;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // A null result becomes an empty list, so filtering never meets null.
            allProducts = ProductBusiness.Instance.GetPosCanSaleProduct() ?? new List<ProductExt>();
            // Until the first Search, the view is the same list instance as allProducts.
            products = allProducts;
            // 选中的商品留在价签打印的选中缓存里，去设计、设置后回来还在，打印后由打印清空
            selectedProducts = TicketForPricePrintItem.SelectedProductCache;
        }

        /// <summary>
        /// 一级类别（上级不是类别的）
        /// </summary>
        List<ProductCategory> MainCategorys => BusinessDataCache.Cache.Catgories?.FindAll(x => !BusinessDataCache.Cache.Catgories.Exists(p => p.Id == x.ParentId)) ?? new List<ProductCategory>();

        /// <summary>
        /// 选择类别：一级类别（null为全部）列出其下级，下级类别只换选中；再按类别与搜索筛选
        /// </summary>
        void SelectCategory(ProductCategory category, bool isMain)
        {
            // A main pick replaces the sub-category list with its children; a sub pick keeps the
            // current main category and its list.
            if (isMain)
            {
                mainCategorySelected = category;
                // Null means all categories, which have no children.
                subCategorys = category == null ? new List<ProductCategory>() : BusinessDataCache.Cache.Catgories.FindAll(x => x.ParentId == category.Id);
            }
            // Picking a main category clears any sub selection.
            subSelectedCategory = isMain ? null : category;
            // Setting null makes searchText differ from lastSearchText, so the next Search runs
            // even when the text is unchanged.
            lastSearchText = null;
            Search();
        }

        /// <summary>
        /// 按选中类别（含下级，按类别路径）与搜索内容（名称、条码、编码）筛选
        /// </summary>
        void Search()
        {
            // Skips filtering when the text matches the last run; category changes get past this
            // by resetting lastSearchText.
            if (searchText == lastSearchText)
            {
                return;
            }
            lastSearchText = searchText;
            // A sub category wins over the main one; when both are null there is no category
            // filter.
            var categoryId = (subSelectedCategory ?? mainCategorySelected)?.Id;
            var text = searchText?.Trim();
            // A product matches its category directly or through CategoryPath, a comma list of
            // ids, so path "a,b,c" matches category "b". Text matches a name substring or an exact
            // barcode or product number.
            products = allProducts.FindAll(x => (categoryId == null || x.CategoryId == categoryId || (x.CategoryPath ?? "").Split(',').Contains(categoryId))
                && (string.IsNullOrEmpty(text) || (x.Name ?? "").Contains(text) || x.BarCode == text || x.No == text));
        }

        /// <summary>
        /// 扫码或回车：条码、编码正好是一个商品时直接加入
        /// </summary>
        void OnSearchKey(Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e)
        {
            // Other keys are ignored, so typing does not filter until Enter.
            if (e.Key != "Enter")
            {
                return;
            }
            // Filters first, so the match below looks only at the current view.
            Search();
            // Only exact barcode or number matches count; a name match never adds a product
            // directly.
            var matched = products.FindAll(x => x.BarCode == searchText?.Trim() || x.No == searchText?.Trim());
            // Two or more matches are left for the user to pick from the list.
            if (matched.Count == 1)
            {
                AddProduct(matched[0]);
                searchText = "";
            }
        }

        /// <summary>
        /// 加入打印列表：已有的多打一张，没有的复制一份打一张
        /// </summary>
        void AddProduct(ProductExt product)
        {
            // Entries are identified by SpecId, so different specs of one product stay separate.
            var selected = selectedProducts.Find(x => x.SpecId == product.SpecId);
            if (selected != null)
            {
                // Adds one to the count: "2" becomes "3", and a count that does not parse becomes
                // "1".
                selected.Ext1 = (selected.Ext1.ToInt(0) + 1).ToString();
                return;
            }
            // A deep copy keeps the count and the cleared label ticket off the product in
            // allProducts.
            selected = product.DeepCloneByEmit();
            selected.Ext1 = "1";
            selected.ProductPriceLabelTicket = null;
            selectedProducts.Add(selected);
        }

        /// <summary>
        /// 导入单据中的商品（替换列表里同规格的商品）
        /// </summary>
        async Task Import<TDialog>(string title) where TDialog : BaseDialog<List<ProductExt>>
        {
            // A null result leaves the list as it was.
            var imported = await AlertDialog.ShowDialog<TDialog, List<ProductExt>>(new DialogCompOption { Title = title, Size = BootstrapBlazor.Components.Size.ExtraLarge });
            if (imported == null)
            {
                return;
            }
            foreach (var product in imported)
            {
                // Removing before adding replaces an entry of the same spec, takes the imported
                // count and moves the entry to the end.
                selectedProducts.RemoveAll(x => x.SpecId == product.SpecId);
                selectedProducts.Add(product);
            }
            // Counts everything imported, including entries that replaced existing ones.
            message = $"已导入{imported.Count}个商品";
        }

        /// <summary>
        /// 批量设置打印张数
        /// </summary>
        async Task BatchSetPrintNum()
        {
            if (selectedProducts.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请先选择商品");
                return;
            }
            // Only a positive number is applied; zero or less leaves every count as it was.
            var num = await AlertDialog.ShowDialog<PriceTicketBatchSetPrintNum, int>(new DialogCompOption { Title = "批量设置打印张数", Size = BootstrapBlazor.Components.Size.Small });
            if (num > 0)
            {
                selectedProducts.ForEach(x => x.Ext1 = num.ToString());
            }
        }

        /// <summary>
        /// 打印选中商品的价签：没有特价有效期的用页面上的日期，按保存的模板送入打印队列
        /// </summary>
        async Task Print()
        {
            if (selectedProducts.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择要打印价签的商品");
                return;
            }
            // Sums the counts and treats unparsable or negative ones as 0: "2", "abc" and "-1"
            // give 2.
            var count = selectedProducts.Sum(x => Math.Max(x.Ext1.ToInt(0), 0));
            // Only entries without a date are filled, and the change stays on these copies.
            selectedProducts.FindAll(x => string.IsNullOrEmpty(x.SpecialPriceLimitDateDesc)).ForEach(x => x.SpecialPriceLimitDateDesc = specDate.ToString("yyyy-MM-dd"));
            // The message is set only when the queued call ran through.
            if (await Invoke(async () => { await PrintHelper.AddPrintPriceTicketLabelJob(selectedProducts, PriceTicketDesign.LoadTemplate()); return true; }))
            {
                message = $"已发送{count}张价签到打印机";
            }
        }

        /// <summary>
        /// 本机全部商品规格（按规格编号），导入单据时按明细的规格找商品；缓存里的商品是默认规格，
        /// 其他规格由它按规格的名称、编码（也是规格的条码）与价格复制
        /// </summary>
        public static Dictionary<string, ProductExt> SpecProducts()
        {
            // Maps every spec id of every cached product to a ProductExt that label lookups can
            // use.
            var result = new Dictionary<string, ProductExt>();
            foreach (var product in BusinessDataCache.Cache.ProductExts ?? new List<ProductExt>())
            {
                // The product's own spec is skipped here because the cached product itself is
                // stored for it below.
                foreach (var spec in product.SpecList?.Where(o => o.Id != product.SpecId) ?? Enumerable.Empty<ProductSpec>())
                {
                    var specProduct = product.DeepCloneByEmit();
                    specProduct.SpecId = spec.Id;
                    specProduct.SpecName = spec.Specification;
                    specProduct.SpecCode = spec.SpecCode;
                    // A spec without its own code keeps the product's barcode.
                    specProduct.BarCode = string.IsNullOrEmpty(spec.SpecCode) ? product.BarCode : spec.SpecCode;
                    // Both the sale price and the special price take the spec's sale price.
                    specProduct.SalePrice = specProduct.SpecialPrice = spec.SalePrice;
                    specProduct.VipPrice = spec.VipPrice;
                    // Indexer assignment overwrites rather than throws when two entries share a
                    // spec id.
                    result[spec.Id] = specProduct;
                }
                // Written after the spec loop, so the cached product wins if one of its specs has
                // the same id.
                result[product.SpecId] = product;
            }
            return result;
        }

        /// <summary>
        /// 单据明细的规格在本机的商品，复制一份设好打印张数；本机没有时为null
        /// </summary>
        public static ProductExt LabelProduct(Dictionary<string, ProductExt> allProducts, string specId, int printNum)
        {
            // A null spec id, or an id absent from the map, yields null, which LabelProducts
            // skips.
            if (specId == null || !allProducts.TryGetValue(specId, out var product))
            {
                return null;
            }
            // Copying keeps the count and the cleared label ticket off the shared map entry.
            product = product.DeepCloneByEmit();
            product.Ext1 = printNum.ToString();
            product.ProductPriceLabelTicket = null;
            return product;
        }

        /// <summary>
        /// 单据明细在本机的商品：复制、设好打印张数，再按明细设置（<paramref name="set"/>）；本机没有的略过
        /// </summary>
        public static List<ProductExt> LabelProducts<T>(Dictionary<string, ProductExt> allProducts, IEnumerable<T> items, Func<T, string> specId, Func<T, int> printNum, Action<T, ProductExt> set = null)
        {
            // Results keep the order of items; null items gives an empty list.
            var result = new List<ProductExt>();
            foreach (var item in items ?? Enumerable.Empty<T>())
            {
                var product = LabelProduct(allProducts, specId(item), printNum(item));
                if (product != null)
                {
                    // set runs after the count is written, so it can override Ext1 or any other
                    // field.
                    set?.Invoke(item, product);
                    result.Add(product);
                }
            }
            return result;
        }

        /// <summary>
        /// 勾选、取消勾选一项
        /// </summary>
        public static void Toggle<T>(List<T> selected, T item)
        {
            // Remove returns false when item is absent, so the call flips membership.
            if (!selected.Remove(item))
            {
                selected.Add(item);
            }
        }

        public void Dispose()
        {
        }
    }
}
