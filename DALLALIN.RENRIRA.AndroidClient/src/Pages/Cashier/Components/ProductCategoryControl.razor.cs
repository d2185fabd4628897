/*
 * Code-behind for the cashier's two-level category picker. On init it loads the cached categories
 * and keeps the top-level ones. SelectMain fills the sub list for the chosen top category and
 * SelectSub records a sub choice. Both then go through Selected, which gathers the chosen category
 * with all its descendants and raises OnClick with the current main and sub choices.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components
{
    public partial class ProductCategoryControl
    {
        /// <summary>
        /// _dataSource starts null, while the category lists below start empty.
        /// </summary>
        private List<ProductCategory> _dataSource = null;
        private List<ProductCategory> mainCategory = new();
        
        private List<ProductCategory> subCategory = new();
        private ProductCategory mainCategorySelected;
        private ProductCategory subCategorySelected;
        private List<string> selectedCategoryIds=new ();
        /// <summary>
        /// Starts true, unlike WeightControl, where shouldRender starts false.
        /// </summary>
        private bool shouldRender = true;
        [Parameter]
        public EventCallback<ProductCategory> SubCategorySelectedChanged { get; set; }

        [Parameter]
        public EventCallback<ProductCategory> MainCategorySelectedChanged { get; set; }

        /// <summary>
        /// Sends two categories and a category list together as one tuple.
        /// </summary>
        [Parameter]
        public EventCallback<(ProductCategory, ProductCategory, List<ProductCategory>)> OnClick { get; set; }
        /// <summary>
        /// Only calls the base; it adds no setup of its own.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // A null cache gives an empty source, so the later FindAll calls never see null.
            _dataSource = BusinessDataCache.Cache.Catgories ?? new List<ProductCategory>();
            //一级类别：上级不是类别的
            mainCategory = _dataSource.FindAll(x => !_dataSource.Exists(p => p.Id == x.ParentId));
        }

        protected override bool ShouldRender() => shouldRender;

        /// <summary>
        /// 选择一级类别（null为全部），列出它的下级类别
        /// </summary>
        private async Task SelectMain(ProductCategory category)
        {
            mainCategorySelected = category;
            subCategorySelected = null;
            // The sub choice is cleared because it belonged to the previous main category;
            // choosing null (all) leaves an empty sub list.
            subCategory = category == null ? new List<ProductCategory>() : _dataSource.FindAll(x => x.ParentId == category.Id);
            await MainCategorySelectedChanged.InvokeAsync(category);
            // Selected reads mainCategorySelected and subCategorySelected, so both fields must be
            // set before this call.
            await Selected(category);
        }

        /// <summary>
        /// 选择下级类别
        /// </summary>
        private async Task SelectSub(ProductCategory category)
        {
            subCategorySelected = category;
            await SubCategorySelectedChanged.InvokeAsync(category);
            await Selected(category);
        }

        /// <summary>
        /// 选中的类别及其所有下级类别（全部时为空），交给页面筛选商品
        /// </summary>
        private Task Selected(ProductCategory category)
        {
            // Path is read as a comma-separated list of ancestor ids, so a category matches when
            // it is the chosen one or lists it in its Path. Example: with "a" chosen, categories
            // whose Path is "a" or "a,b" both match; a null Path matches only by Id.
            var categorys = category == null ? new List<ProductCategory>() : _dataSource
                .FindAll(x => x.Id == category.Id || (x.Path ?? "").Split(',').Contains(category.Id));
            selectedCategoryIds = categorys.Select(x => x.Id).ToList();
            // After SelectMain the sub item in the tuple is always null.
            return OnClick.InvokeAsync((mainCategorySelected, subCategorySelected, categorys));
        }
    }
}
