using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using Color = System.Drawing.Color;
using DialogService = DALLALIN.RENRIRA.AndroidClient.Common.DialogService;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    [Route("/index")]
    public partial class Index :BasePage, IDisposable
    {
        bool _scaningFlag = false;
        string _lastInputValue = "";

        List<ProductExt> products = new List<ProductExt>();
        List<ProductExt> allProducts = new List<ProductExt>();
        OrderBusiness orderBusiness = OrderBusiness.Instance;
        OrderObject orderObject = new OrderObject();
        OrderItem selectedOrderItem = null;
        [Inject] BarcodeReader ScanBarcode { get; set; }

        string SearchText;
        ProductCategory? subSelectedCategory,
            mainCategorySelected;
        List<ProductCategory>? subCategorys;

       

        DALLALIN.RENRIRA.AndroidModel.Member member;

        bool _weightResult2UnitJin;
        bool _contactToMainProduct = false;

        ScanKeyManager scanKeyManager;

        private string BindSearchText { get; set; }
        decimal changeAmount, realPayAmount = 0, needPayAmount = 0;
        string malingAmount;
        int gdNum;


        System.Threading.Timer timer;
        WeightControl? weightComp;
        KeyboardComp? keyboard;

        decimal weightRoundPrice;
        string cardNoShow, memberCardTotalAmountShow, cardAftPointShow, cashierNameShow, saleShow, totalQuantity, receivableAmount, numberCount;
        bool steelyardEnable;
        Worker? salesTemp;
        public TransparentEventArgs? _transparentEventArgs;

        bool productChangeTask = false,AIHashInited=false,shouldRender=false;
        ShopingCartList ShopingCart;

        string gdKeycode, qdKeycode;
        List<string> selectedCategoryIds;
        string keyData;
        bool isExcuteFuncing = false;
        bool isFirstLoad = true;

        bool isOnlyClearSearchText=false;

        Action printLableAction;

        protected override bool EnabledShortcutKey => true;

        [Inject] DialogService dialogService { get; set; }
        [Inject] IJSRuntime js { get; set; }
        /// <summary>
        /// 商品搜索输入框的ID
        /// </summary>
        string SearchInputId = "cashier-search-input";
        /// <summary>
        /// 是否已提示过
        /// </summary>
        bool _warned;
        EventAggregator _eventAggregator = new EventAggregator();

        /// <summary>
        /// 扫码完成：扫到的内容作为商品搜索内容
        /// </summary>
        /// <param name="value"></param>
        private void Scan_OnCompletedCall(string value)
        {
            _lastInputValue = value;
            SearchText = value;
            InvokeAsync(StateHasChanged);
        }

        protected override async Task OnInitializedAsync()
        {
            base.OnInitializedAsync();
            _eventAggregator.Subscribe<AuthVModel>(async (a) => { });
            ScanBarcode.OnScanCompleted += Scan_OnCompletedCall;
            dialogService.OnShow += OnDialogShow;
            dialogService.OnClose += OnCloseDialog;
            //可销售的商品
            allProducts = ProductBusiness.Instance.GetPosCanSaleProduct() ?? new List<ProductExt>();
            products = allProducts;
        }

        /// <summary>
        /// 一级类别（上级不是类别的）
        /// </summary>
        private List<ProductCategory> MainCategorys => BusinessDataCache.Cache.Catgories?.FindAll(x => !BusinessDataCache.Cache.Catgories.Exists(p => p.Id == x.ParentId)) ?? new List<ProductCategory>();

        /// <summary>
        /// 选择一级类别（null为全部），列出它的下级类别
        /// </summary>
        private void SelectMainCategory(ProductCategory? category)
        {
            mainCategorySelected = category;
            subSelectedCategory = null;
            subCategorys = category == null ? null : BusinessDataCache.Cache.Catgories.FindAll(x => x.ParentId == category.Id);
            FilterProducts();
        }

        /// <summary>
        /// 选择下级类别
        /// </summary>
        private void SelectSubCategory(ProductCategory category)
        {
            subSelectedCategory = category;
            FilterProducts();
        }

        /// <summary>
        /// 按选中的类别（含其下级类别）与搜索内容（名称、条码、编码）筛选商品
        /// </summary>
        private void FilterProducts()
        {
            var category = subSelectedCategory ?? mainCategorySelected;
            selectedCategoryIds = category == null ? null : BusinessDataCache.Cache.Catgories
                .FindAll(x => x.Id == category.Id || (x.Path ?? "").Split(',').Contains(category.Id))
                .Select(x => x.Id).ToList();
            var searchText = SearchText?.Trim();
            products = allProducts.FindAll(x => (selectedCategoryIds == null || selectedCategoryIds.Contains(x.CategoryId))
                && (string.IsNullOrEmpty(searchText) || (x.Name ?? "").Contains(searchText) || x.BarCode == searchText || x.No == searchText));
        }


        /// <summary>
        /// Detaches the scanner and dialog handlers so the disposed page is no longer called back
        /// on a scan, or when a dialog shows or closes.
        /// </summary>
        public void Dispose()
        {
            this._warned= false;
            if (ScanBarcode != null)
                ScanBarcode.OnScanCompleted -= Scan_OnCompletedCall;
            if (dialogService != null)
            {
                // The dialog handlers are removed only when dialogService is the concrete
                // DialogService. With any other implementation they stay attached.
                var dgSer = dialogService as DialogService;
                if (dgSer != null)
                {
                    dgSer.OnClose -= OnCloseDialog;
                    dgSer.OnShow -= OnDialogShow;
                }
            }
        }
        private void OnCloseDialog()
        {
            try
            {
                // InvokeAsync runs the work on the renderer's context. The 500 ms wait puts the
                // focus call after the dialog has closed, so focus lands back on the search input.
                InvokeAsync(async () =>
                {
                    await Task.Delay(500);
                    await js.InvokeVoidAsync("setFocus", SearchInputId);
                });
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// While a dialog is shown, the page stops taking scan results and _scaningFlag is cleared.
        /// Removing a handler that is not attached does nothing, so repeated calls make no
        /// difference.
        /// </summary>
        private void OnDialogShow()
        {
            ScanBarcode.OnScanCompleted -= Scan_OnCompletedCall;
            this._scaningFlag = false;
        }
    }

   
}
