using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using Microsoft.AspNetCore.Components;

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
        }
    }
}
