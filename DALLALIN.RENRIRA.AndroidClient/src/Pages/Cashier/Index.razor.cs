/*
 * Cashier page: builds the current sale order from scans, typed codes, product clicks and AI
 * recognition, and runs each cashier module (hang and take orders, discounts, gifts, sales staff,
 * checkout, refund) on it. Shown products are filtered from a cached list by category and search
 * text. Each change to the order goes through RefreshOrder, which recalculates promotions,
 * renumbers items, updates totals, writes or deletes the power-off order file and pushes the order
 * to the customer displays. Scanner, shortcut key and message handlers are attached at
 * initialization and detached in Dispose; dialogs pause and restore scan handling.
 */
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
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
using DALLALIN.RENRIRA.AndroidClient.Pages.Deposit;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    [Route("/index")]
    public partial class Index :BasePage, IDisposable
    {
        /// <summary>
        /// Set from a scan until its AddByCode finishes; OnEnter does nothing while it is set, and
        /// OnDialogShow clears it.
        /// </summary>
        bool _scaningFlag = false;
        string _lastInputValue = "";

        /// <summary>
        /// Products shown on the page, rebuilt by FilterProducts from allProducts or
        /// hotSellingProducts.
        /// </summary>
        List<ProductExt> products = new List<ProductExt>();
        /// <summary>
        /// 商品样式，没有启用时为 null
        /// </summary>
        ProductStyleParam productStyle;
        List<ProductExt> allProducts = new List<ProductExt>();
        /// <summary>
        /// 畅销商品（类别 HOTSELLING_PRODUCT_ID 列出的商品，按设置的顺序）
        /// </summary>
        List<ProductExt> hotSellingProducts = new List<ProductExt>();
        OrderBusiness orderBusiness = OrderBusiness.Instance;
        /// <summary>
        /// The order being built; replaced by NewOrder, by an order taken back in TakeOrder, or at
        /// start by a resumed power-off order.
        /// </summary>
        OrderObject orderObject = new OrderObject();
        /// <summary>
        /// Item the item modules act on; RefreshOrder moves it to the last item when it is no
        /// longer in the order, and it is null for an empty order.
        /// </summary>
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

        /// <summary>
        /// Text bound to the search input; ClearSearchText empties it together with SearchText.
        /// </summary>
        private string BindSearchText { get; set; }
        /// <summary>
        /// After ShowTotals these show the current order's figures; after a checkout or refund
        /// realPayAmount and changeAmount show the last trade until the next ShowTotals runs.
        /// </summary>
        decimal changeAmount, realPayAmount = 0, needPayAmount = 0;
        string malingAmount;
        /// <summary>
        /// Number of hung orders, reloaded by RefreshHangCount after hanging or taking an order.
        /// </summary>
        int gdNum;


        System.Threading.Timer timer;
        WeightControl? weightComp;
        KeyboardComp? keyboard;

        decimal weightRoundPrice;
        string cardNoShow, memberCardTotalAmountShow, cardAftPointShow, cashierNameShow, saleShow, totalQuantity, receivableAmount, numberCount;
        bool steelyardEnable;
        /// <summary>
        /// Sales staff for the whole order: AddOrderItem stamps it on every new item, and NewOrder
        /// clears it.
        /// </summary>
        Worker? salesTemp;
        public TransparentEventArgs? _transparentEventArgs;

        bool productChangeTask = false,AIHashInited=false,shouldRender=false;
        ShopingCartList ShopingCart;

        /// <summary>
        /// Key names of the hang and take modules' shortcut keys, read once at initialization; null
        /// when none is configured.
        /// </summary>
        string gdKeycode, qdKeycode;
        /// <summary>
        /// Ids of the selected category and all its sub-categories; null means no category filter.
        /// </summary>
        List<string> selectedCategoryIds;
        string keyData;
        /// <summary>
        /// Guard for AddByCode: a code arriving while another is being added is dropped, not
        /// queued.
        /// </summary>
        bool isExcuteFuncing = false;
        /// <summary>
        /// Makes OnAfterRenderAsync put focus on the search input only after the first render.
        /// </summary>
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
        /// 扫码完成：扫到的内容作为商品搜索内容，按条码加入商品
        /// </summary>
        /// <param name="value"></param>
        private void Scan_OnCompletedCall(string value)
        {
            //扫码只交给最后打开的收银页
            if (_current != this)
            {
                return;
            }
            _lastInputValue = value;
            SearchText = value;
            _scaningFlag = true;
            // The add runs on the component's renderer context; the task is not awaited, so the
            // handler returns at once and _scaningFlag stays set until the add completes.
            InvokeAsync(async () =>
            {
                await AddByCode(value);
                _scaningFlag = false;
            });
        }

        /// <summary>
        /// 最后打开的收银页
        /// </summary>
        private static Index _current;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // From here on this page takes the scans; a page opened later takes over, and Dispose
            // clears the field only while this page still holds it.
            _current = this;
            _eventAggregator.Subscribe<AuthVModel>(async (a) => { });
            // Attached here and detached in Dispose; OnDialogShow and OnCloseDialog also detach
            // and reattach this handler around dialogs.
            ScanBarcode.OnScanCompleted += Scan_OnCompletedCall;
            dialogService.OnShow += OnDialogShow;
            dialogService.OnClose += OnCloseDialog;
            //扫码枪的按键输入
            KeyService.RegisterKeyInputCallback(this, ScanBarcode.ReadKeys);
            // Passing this as owner lets Dispose remove exactly these listeners.
            EventsManager.MsgEvent.Receive(BusinessConsts.PRODUCT_CHANGE, OnProductChange, this);
            EventsManager.MsgEvent.Receive(BusinessConsts.HOTSELLING_PRODUCT_CHANGE, OnHotSellingProductChange, this);
            //商品样式（界面风格设置）：排序、隐藏价格、每行个数
            productStyle = ProductBusiness.Instance.GetProductSetting();
            //可销售的商品
            allProducts = ProductBusiness.Instance.GetPosCanSaleProduct() ?? new List<ProductExt>();
            // No category or search is set yet, so every saleable product is shown, sorted by the
            // style setting when it has one.
            FilterProducts();
            cashierNameShow = BusinessConsts.Worker?.Name;
            steelyardEnable = BusinessDataCache.Cache.GlobalConfigBoolValue("SteelyardEnable");
            _weightResult2UnitJin = BusinessDataCache.Cache.GlobalConfigBoolValue("steelyard_unit_use_jin");
            gdKeycode = HookKeyName(ModuleCodes.HangOrder);
            qdKeycode = HookKeyName(ModuleCodes.TakeOrder);
            //断电保护的订单（未结账的订单）
            var unFinishedOrder = orderBusiness.LoadUnFinishedOrder();
            // A saved unfinished order is resumed only when it has items; otherwise a new order
            // starts.
            orderObject = unFinishedOrder?.Items != null && unFinishedOrder.Items.Count > 0 ? unFinishedOrder : orderBusiness.NewOrderObject();
            // An order read back from file can have null Promotions, and later code calls FindAll
            // and Find on this list.
            orderObject.Promotions ??= new List<PromotionOrder>();
            selectedOrderItem = orderObject.Items.LastOrDefault();
            hotSellingProducts = await ProductBusiness.Instance.CacheHotSellingProduct();
            await RefreshHangCount();
            // Only the totals are refreshed here; a resumed order is not recalculated or sent to
            // the customer displays until its first change.
            ShowTotals();
        }

        /// <summary>
        /// 收银页的快捷键：回车按搜索内容加入商品；模块设置的快捷键（收银分组）执行模块
        /// </summary>
        protected override void RegisterShortcutKey()
        {
            KeyService.RegisterShortcutKey(Android.Views.Keycode.Enter, OnEnter);
            //结账：数字键盘的“+”（模块设置了快捷键时用设置的）
            KeyService.RegisterShortcutKey(Android.Views.Keycode.NumpadAdd, Checkout);
            // Only cashier-group items with a key code are registered; a configured key runs the
            // same OnModuleCode path as a toolbar click, so hang, take and item modules all work
            // from the keyboard.
            foreach (var hookKey in (BusinessDataCache.Cache.HookKeyItems ?? new List<HookKeyItem>()).FindAll(x => x.Group == HookKeyGroupEnum.Cashier.ToString() && !string.IsNullOrEmpty(x.KeyCode)))
            {
                // 按键回调不是页面事件，执行后自己刷新页面（挂单数等）
                KeyService.RegisterShortcutKey(new Dictionary<string, Func<Task>>() { { hookKey.KeyCode, async () => { await OnModuleCode(hookKey.Module); StateHasChanged(); } } });
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // isFirstLoad is used instead of firstRender; the JavaScript function setFocus is
            // called by name and must exist on the page or the call throws.
            if (isFirstLoad)
            {
                isFirstLoad = false;
                await js.InvokeVoidAsync("setFocus", SearchInputId);
            }
        }

        /// <summary>
        /// 商品库变化（新建商品等）后重新读取可销售的商品
        /// </summary>
        private Task OnProductChange(object sender, EventsManager.MsgEventArgs args)
        {
            productChangeTask = true;
            // A null result from the reload becomes an empty list, so the page then shows no
            // products.
            allProducts = ProductBusiness.Instance.GetPosCanSaleProduct() ?? new List<ProductExt>();
            FilterProducts();
            productChangeTask = false;
            // StateHasChanged is run through InvokeAsync so it executes on the renderer's context
            // whichever thread raised the message.
            return InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// 畅销商品变化（设置保存、商品库刷新）后重新读取畅销商品
        /// </summary>
        private async Task OnHotSellingProductChange(object sender, EventsManager.MsgEventArgs args)
        {
            hotSellingProducts = await ProductBusiness.Instance.CacheHotSellingProduct();
            // Refiltering matters only when the hot-selling category is selected, but it keeps the
            // shown list current either way.
            FilterProducts();
            await InvokeAsync(StateHasChanged);
        }

        #region 商品列表

        /// <summary>
        /// 选择类别（类别控件交回选中的一级、下级类别及其所有下级类别）
        /// </summary>
        private void OnCategoryClick((ProductCategory, ProductCategory, List<ProductCategory>) selected)
        {
            mainCategorySelected = selected.Item1;
            subSelectedCategory = selected.Item2;
            subCategorys = selected.Item3;
            // An empty sub-category list turns the filter off, which FilterProducts treats as show
            // all; otherwise the ids of every listed category are used.
            selectedCategoryIds = selected.Item3.Count == 0 ? null : selected.Item3.Select(x => x.Id).ToList();
            FilterProducts();
        }

        /// <summary>
        /// 按选中的类别（含其下级类别）与搜索内容（名称、条码、编码）筛选商品
        /// </summary>
        private void FilterProducts()
        {
            var searchText = SearchText?.Trim();
            //畅销商品类别：列出畅销商品，按设置的顺序
            var hotSelling = selectedCategoryIds?.Contains(BusinessConsts.HOTSELLING_PRODUCT_ID) == true;
            // Name and short name match by substring, which is ordinal and case-sensitive; bar
            // code and product number match only exactly. For example, search "690" finds a
            // product named "Water 690ml" but not one whose only match is bar code "6901234".
            products = (hotSelling ? hotSellingProducts : allProducts).FindAll(x => (hotSelling || selectedCategoryIds == null || selectedCategoryIds.Contains(x.CategoryId))
                && (string.IsNullOrEmpty(searchText) || (x.Name ?? "").Contains(searchText) || (x.ShortName ?? "").Contains(searchText) || x.BarCode == searchText || x.No == searchText));
            // The hot-selling list keeps its set order. Other lists are sorted only when the style
            // exists and its ProductOrderByType parses; a null productStyle passes null to
            // TryParse, which fails, so no sorting happens.
            if (!hotSelling && Enum.TryParse<ProductOrderByType>(productStyle?.ProductOrderByType, out var orderBy))
            {
                products = ProductBusiness.Instance.ProductSortType(products, orderBy);
            }
        }

        /// <summary>
        /// 清空搜索内容
        /// </summary>
        private void ClearSearchText()
        {
            // The search value and the bound input are both cleared, then the list is refiltered
            // with no search term; everything here runs without awaiting.
            isOnlyClearSearchText = true;
            SearchText = string.Empty;
            BindSearchText = string.Empty;
            FilterProducts();
            isOnlyClearSearchText = false;
        }

        #endregion

        #region 加入商品

        /// <summary>
        /// 回车：按搜索内容（条码、编码、名称）加入商品
        /// </summary>
        private Task OnEnter()
        {
            var code = SearchText?.Trim();
            // Nothing happens for empty text or while a scan is still being added.
            if (string.IsNullOrEmpty(code) || _scaningFlag)
            {
                return Task.CompletedTask;
            }
            return AddByCode(code);
        }

        /// <summary>
        /// 按条码加入商品：称重条码按重量/金额加入；条码找不到时按名称查询，都没有时提示并可新建商品
        /// </summary>
        private async Task AddByCode(string code)
        {
            if (isExcuteFuncing || string.IsNullOrWhiteSpace(code))
            {
                return;
            }
            isExcuteFuncing = true;
            try
            {
                // A null result from the lookup ends the call with no message.
                var sale = await Invoke(() => Task.FromResult(ProductBusiness.Instance.GetProduct(code.Trim())));
                // The search box is cleared before any dialog opens, whether or not the code
                // matched.
                ClearSearchText();
                if (sale == null)
                {
                    return;
                }
                // No product for the code: fall back to a name or short-name substring search over
                // the saleable list; any match opens the search dialog, and none asks whether to
                // create a product with this code.
                if (sale.Product == null)
                {
                    var matched = allProducts.FindAll(x => (x.Name ?? "").Contains(code) || (x.ShortName ?? "").Contains(code));
                    if (matched.Count > 0)
                    {
                        await ShowSearchProduct(matched);
                        return;
                    }
                    if (await AlertDialog.ShowConfirm($"商品[{code}]不存在，是否新建商品？", "提示", true, true, BootstrapBlazor.Components.Size.Small, "新建商品", "取消") == DialogResult.Yes)
                    {
                        await CreateNewProduct(code);
                    }
                    return;
                }
                if (sale.IsWeight)
                {
                    await AddBarcodeScaleProduct(sale);
                }
                else
                {
                    await AddProduct(sale.Product);
                }
            }
            finally
            {
                // The guard is reset even when a dialog or the lookup throws.
                isExcuteFuncing = false;
            }
        }

        /// <summary>
        /// 条码秤的条码：13位为 前缀2+商品5+重量或金额5+校验1，18位为 前缀2+商品5+重量5+金额5+校验1
        /// </summary>
        private async Task AddBarcodeScaleProduct(SaleProductVModel sale)
        {
            var product = sale.Product;
            var code = sale.InputVal;
            decimal weight, amount;
            // 18 digits: weight from positions 7 to 11, amount from 12 to 16, each scaled by its
            // degree; for example "01250" with a weight degree of 3 gives 1250 / 1000 = 1.25.
            if (code.Length == 18)
            {
                weight = code.Substring(7, 5).ToDecimal() / Pow10(sale.BarcodeWeightDegree);
                amount = code.Substring(12, 5).ToDecimal() / Pow10(sale.BarcodeMoneyDegree);
            }
            else if (sale.BarcodeType == "07")
            {
                // With barcode type "07" the field after the product digits is a weight, and the
                // amount is price times weight.
                weight = code.Substring(7, 5).ToDecimal() / Pow10(sale.BarcodeWeightDegree);
                amount = OrderBusiness.ToRound(product.SalePrice * weight);
            }
            else
            {
                // Otherwise the field is an amount and the weight is amount divided by price,
                // rounded to BarcodeCountWeightDegree places or 3 when that is not positive; for
                // example 12.50 at price 5.00 gives 2.5. A zero price gives weight 1.
                amount = code.Substring(7, 5).ToDecimal() / Pow10(sale.BarcodeMoneyDegree);
                weight = product.SalePrice == 0m ? 1m : OrderBusiness.ToRound(amount / product.SalePrice, sale.BarcodeCountWeightDegree > 0 ? sale.BarcodeCountWeightDegree : 3);
            }
            // Only the weight is checked; a zero weight stops with an error and nothing is added.
            if (weight <= 0m)
            {
                await AlertDialog.ShowErrorMessage($"称重条码[{code}]的重量为0");
                return;
            }
            // The promotion is added before generation so it goes into the generated line. When
            // price times weight differs from the scale amount, the unit price becomes amount /
            // weight to 4 places, so the line totals the printed amount. For example price 10.00,
            // weight 1.25 gives 12.50; a scale amount of 12.00 gives a bargain price of 9.6000.
            var item = await AddOrderItem(product, weight, OrderItemJoinType.Normal, x =>
            {
                x.Product18IsSteelyardPrice = code.Length == 18 && sale.UseSteelyardPrice;
                //以秤上的金额为准
                if (OrderBusiness.ToRound(product.SalePrice * weight) != amount)
                {
                    var promotion = PromotionBusiness.NewPromotion(x, PromotionType.BargainCommodity);
                    promotion.BargainPrice = OrderBusiness.ToRound(amount / weight, 4);
                    promotion.Reason = "以秤内价格为准";
                    x.Promotions.Add(promotion);
                }
            });
            // The scale display shows this product's name and list price.
            weightComp?.ShowProduct(product.Name, product.SalePrice);
        }

        /// <summary>
        /// Exact decimal power of ten by repeated multiplication: 3 gives 1000, and 0 or a negative
        /// degree gives 1.
        /// </summary>
        private static decimal Pow10(int degree)
        {
            decimal value = 1m;
            for (int i = 0; i < degree; i++) value *= 10m;
            return value;
        }

        /// <summary>
        /// 点选商品
        /// </summary>
        private Task OnProductClick(ProductExt product)
        {
            return AddProduct(product);
        }

        /// <summary>
        /// 加入商品：多规格的先选规格；称重商品取电子秤的重量，电子秤不可用时输入重量
        /// </summary>
        private async Task AddProduct(ProductExt product, decimal? quantity = null)
        {
            // With more than one spec whose DeleteFlag is 0, the spec picker opens and the chosen
            // spec's product continues through AddWeightOrItem with the same quantity; a single
            // live spec goes straight through.
            if (product.SpecList != null && product.SpecList.Count(x => x.DeleteFlag == 0) > 1)
            {
                await ShowDialog<SelectSpecDialog>("选择规格", new Dictionary<string, object>()
                {
                    { nameof(SelectSpecDialog.ProductExt), product },
                    { nameof(SelectSpecDialog.SpecId), product.SpecId },
                    { nameof(SelectSpecDialog.PriceType), PriceTypeEnum.SalePrice },
                    { nameof(SelectSpecDialog.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e => AddWeightOrItem((ProductExt)e.Data, quantity)) },
                });
                return;
            }
            await AddWeightOrItem(product, quantity);
        }

        /// <summary>
        /// 称重商品取重量后加入，其它商品直接加入
        /// </summary>
        private async Task AddWeightOrItem(ProductExt product, decimal? quantity)
        {
            // Only weighed products with no given quantity read the scale.
            if (product.WeightFlag == 1 && quantity == null)
            {
                weightComp?.ShowProduct(product.Name, product.SalePrice);
                // A stable reading becomes the quantity; an unstable or missing scale leads to
                // typing the weight.
                if (weightComp != null && weightComp.IsStable)
                {
                    quantity = weightComp.CurrentWeight;
                }
                else
                {
                    // _warned shows the scale status message once for this page; Dispose resets
                    // it.
                    if (!_warned)
                    {
                        _warned = true;
                        await AlertDialog.ShowErrorMessage($"电子秤：{(weightComp == null || weightComp.Status == WeightStatusEnum.无称 ? "未连接电子秤" : weightComp.Status.ToString())}，请输入重量");
                    }
                    await ShowDialog<QuantityDialog>("输入重量", new Dictionary<string, object>()
                    {
                        { nameof(QuantityDialog.Quantity), string.Empty },
                        { nameof(QuantityDialog.WeightFlag), 1 },
                        { nameof(QuantityDialog.OnAcceptClick), EventCallback.Factory.Create<decimal>(this, async weight => await AddOrderItem(product, weight)) },
                    });
                    return;
                }
            }
            // Products that are not weighed default to quantity 1.
            await AddOrderItem(product, quantity ?? 1m);
        }

        /// <summary>
        /// 生成明细加入订单（营业员沿用整单的营业员），重算订单
        /// </summary>
        private async Task<OrderItem> AddOrderItem(ProductExt product, decimal quantity, OrderItemJoinType joinType = OrderItemJoinType.Normal, Action<OrderItem> setValue = null)
        {
            var newItem = orderBusiness.NewOrderItem(orderObject, product, joinType);
            newItem.Quantity = quantity;
            // Staff set for the whole order is stamped on every new line.
            if (salesTemp != null)
            {
                newItem.SalesCode = salesTemp.No;
                newItem.SalesName = salesTemp.Name;
            }
            // setValue runs before GenerateOrderItem, so its changes, such as the scale promotion,
            // are part of the generated lines.
            setValue?.Invoke(newItem);
            // The result is success, message and the generated lines. One item can produce several
            // lines; all are appended and the last one is selected.
            var result = orderBusiness.GenerateOrderItem(orderObject, product, newItem, true);
            if (!result.Item1)
            {
                await AlertDialog.ShowErrorMessage(result.Item2);
                // Returns null on failure, so callers can tell nothing was added.
                return null;
            }
            orderObject.Items.AddRange(result.Item3);
            selectedOrderItem = result.Item3.LastOrDefault();
            await RefreshOrder();
            return selectedOrderItem;
        }

        /// <summary>
        /// 查询商品（名称、条码），选中的加入
        /// </summary>
        private Task ShowSearchProduct(List<ProductExt> productList)
        {
            return ShowDialog<SearchProductForm>("查询商品", new Dictionary<string, object>()
            {
                { nameof(SearchProductForm.ProductList), productList },
                { nameof(SearchProductForm.OnAcceptClick), EventCallback.Factory.Create<ProductExt?>(this, product => product == null ? Task.CompletedTask : AddProduct(product)) },
            });
        }

        /// <summary>
        /// AI秤识别的商品
        /// </summary>
        private Task OnRecognizeClick(Tuple<ProductExt, OrderItemJoinType> result)
        {
            // Uses the stable scale weight only for weighed products, otherwise quantity 1; no
            // spec or weight dialog is shown, unlike AddProduct.
            return AddOrderItem(result.Item1, weightComp?.IsStable == true && result.Item1.WeightFlag == 1 ? weightComp.CurrentWeight : 1m, result.Item2);
        }

        /// <summary>
        /// 新建商品（条码不存在时），新建后加入
        /// </summary>
        private async Task CreateNewProduct(string barcode)
        {
            var product = await AlertDialog.ShowDialog<ProductCreateNewDialog, ProductExt>(new DialogCompOption()
            {
                Title = "新建商品",
                ComponentParamters = new Dictionary<string, object>() { { nameof(ProductCreateNewDialog.inputVal), barcode } }
            });
            if (product != null)
            {
                //新建的商品按门店商品（价格、折扣等）从商品库取
                allProducts = ProductBusiness.Instance.GetPosCanSaleProduct() ?? allProducts;
                FilterProducts();
                // Uses the reloaded store copy when found and falls back to the product the dialog
                // returned.
                await AddProduct(allProducts.Find(x => x.Id == product.Id) ?? product);
            }
        }

        #endregion

        #region 订单

        /// <summary>
        /// 重算订单（单品与整单促销），保存断电保护的订单，通知客显
        /// </summary>
        private async Task RefreshOrder()
        {
            // Promotions are recalculated before numbering and totals, and the file is written
            // after them, so the saved order carries the current amounts.
            await PromotionEngine.CalculateOrder(orderObject);
            orderBusiness.RefreshItemOrderNo(orderObject);
            // Keeps the selection pointing at a line that is still in the order after lines were
            // removed or replaced.
            if (selectedOrderItem != null && !orderObject.Items.Contains(selectedOrderItem))
            {
                selectedOrderItem = orderObject.Items.LastOrDefault();
            }
            ShowTotals();
            // Written on every change; for an empty order the file is deleted right after, so no
            // empty order is resumed at the next start.
            orderBusiness.WritePowerOffOrderFile(orderObject.Id, orderObject);
            if (orderObject.Items.Count == 0)
            {
                orderBusiness.DeletePowerOffOrderFile();
            }
            //客显：次屏的订单与当前商品，客显屏的单价与合计
            await _eventAggregator.Publish(orderObject);
            // Published even when null, so the second screen also learns that nothing is selected.
            await _eventAggregator.Publish(selectedOrderItem);
            if (selectedOrderItem != null)
            {
                await GuestShowUtils.Instance.DisplayData(CustomerDisplayType.Price, selectedOrderItem.Price.ToString("0.00"));
            }
            // An empty order clears the customer display; otherwise it shows the receivable total.
            await GuestShowUtils.Instance.DisplayData(orderObject.Items.Count == 0 ? CustomerDisplayType.Clear : CustomerDisplayType.Total, orderObject.ReceivableAmount.ToString("0.00"));
            StateHasChanged();
        }

        /// <summary>
        /// 合计：数量、应收、抹零后的应付
        /// </summary>
        private void ShowTotals()
        {
            totalQuantity = orderObject.TotalQuantity.ToString("0.###");
            receivableAmount = orderObject.ReceivableAmount.ToString("0.00");
            numberCount = orderObject.Items.Count.ToString();
            // needPayAmount is the receivable less the amount from CalculateMaling; for example,
            // if it returns 0.37 for 25.37, the order needs 25.00.
            var maling = orderBusiness.CalculateMaling(orderObject.ReceivableAmount);
            malingAmount = maling.ToString("0.00");
            needPayAmount = orderObject.ReceivableAmount - maling;
            realPayAmount = orderObject.PaidAmount;
            changeAmount = orderObject.ChangeAmount;
            // Only the order-wide staff is shown, not staff set on single lines.
            saleShow = salesTemp?.Name;
            cardNoShow = orderObject.Member?.No;
        }

        /// <summary>
        /// 新的订单
        /// </summary>
        private async Task NewOrder()
        {
            // Resets the order, selection, staff and member; RefreshOrder then deletes the
            // power-off file, since the new order is empty, and clears the customer display.
            orderObject = orderBusiness.NewOrderObject();
            selectedOrderItem = null;
            salesTemp = null;
            member = null;
            await RefreshOrder();
        }

        private async Task RefreshHangCount()
        {
            gdNum = (await orderBusiness.QueryHangOrders()).Count;
        }

        /// <summary>
        /// 点选购物车的明细
        /// </summary>
        private async Task OnCartItemClick(OrderItem item)
        {
            selectedOrderItem = item;
            // Only publishes the new selection; nothing is recalculated and the customer display
            // price is not updated.
            await _eventAggregator.Publish(selectedOrderItem);
        }

        #endregion

        #region 模块

        ShortcutControl shortcutControl;

        /// <summary>
        /// 模块设置的快捷键名称
        /// </summary>
        private static string HookKeyName(string moduleCode)
        {
            // Null when the item list is null or no cashier-group item exists for the module.
            return BusinessDataCache.Cache.HookKeyItems?.Find(x => x.Group == HookKeyGroupEnum.Cashier.ToString() && x.Module == moduleCode)?.KeyCode;
        }

        private Task OnModuleClick(Module module)
        {
            return OnModuleCode(module.Code);
        }

        /// <summary>
        /// 执行模块（快捷栏、更多菜单、快捷键）
        /// </summary>
        private async Task OnModuleCode(string code)
        {
            // keyData keeps the code of the last module run.
            keyData = code;
            switch (code)
            {
                case ModuleCodes.More:
                    // The menu's choice goes back through OnModuleClick, so any module can be
                    // reached from it.
                    await ShowDialog<MoreMenuForm>("更多", new Dictionary<string, object>()
                    {
                        { nameof(MoreMenuForm.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e => OnModuleClick((Module)e.Data)) },
                    });
                    break;
                case ModuleCodes.Search:
                    // Search lists all saleable products and ignores the current category and
                    // search filters.
                    await ShowSearchProduct(allProducts);
                    break;
                case ModuleCodes.HangOrder:
                    await HangOrder();
                    break;
                case ModuleCodes.TakeOrder:
                    await TakeOrder();
                    break;
                case ModuleCodes.OrderDiscount:
                    await OrderPromotionDialog<OrderDiscountDialogForm>("整单折扣");
                    break;
                case ModuleCodes.OrderBargain:
                    await OrderPromotionDialog<OrderBargainDialog>("整单议价");
                    break;
                case ModuleCodes.PromotionPlan:
                    await SelectPromotionPlan();
                    break;
                case ModuleCodes.GiftProduct:
                    await SelectGiftProduct();
                    break;
                case ModuleCodes.Sales:
                    await SelectSales();
                    break;
                case ModuleCodes.NewProduct:
                    // The current search text prefills the bar code; a blank or cancelled input
                    // does nothing.
                    var barcode = await AlertDialog.ShowDialog<InputDialog, string>(new DialogCompOption() { Title = "新建商品：输入条码", Size = BootstrapBlazor.Components.Size.Small, ComponentParamters = new Dictionary<string, object>() { { nameof(InputDialog.Input), SearchText } } });
                    if (!string.IsNullOrWhiteSpace(barcode))
                    {
                        await CreateNewProduct(barcode);
                    }
                    break;
                case ModuleCodes.AIRecognize:
                    DALLALIN.RENRIRA.AndroidBusiness.AISteelyard.AISteelyardUtil.OpenCamera();
                    break;
                case ModuleCodes.Clear:
                    await ClearOrder();
                    break;
                case ModuleCodes.Deposit:
                    await AddDeposit.Show(AlertDialog);
                    break;
                case ModuleCodes.TakeDeposit:
                    await TakeDeposit.Show(AlertDialog);
                    break;
                case ModuleCodes.Checkout:
                    await Checkout();
                    break;
                case ModuleCodes.Refund:
                    await Refund();
                    break;
                case ModuleCodes.ReserveFund:
                    await ShowDialog<ReserveFundForm>("备用金", new Dictionary<string, object>());
                    break;
                default:
                    // Codes not matched above are treated as item modules that need a selected
                    // line; a code unknown there too does nothing.
                    await OnItemModule(code);
                    break;
            }
        }

        /// <summary>
        /// 选中明细的模块：数量、改价、折扣、议价、赠送、删除、规格、做法、称重取整
        /// </summary>
        private async Task OnItemModule(string code)
        {
            // The selection is captured now, so the dialog callbacks act on this item even if the
            // selection changes before they run.
            var item = selectedOrderItem;
            if (item == null)
            {
                await AlertDialog.ShowErrorMessage("请先选择商品");
                return;
            }
            // Shared callback for dialogs that edit the item themselves; it only recalculates the
            // order.
            var accepted = EventCallback.Factory.Create<TransparentEventArgs>(this, OnItemChanged);
            AuthVModel auth;
            switch (code)
            {
                case ModuleCodes.Quantity:
                    await ShowDialog<QuantityDialog>(item.WeightFlag == 1 ? "重量" : "数量", new Dictionary<string, object>()
                    {
                        { nameof(QuantityDialog.Quantity), item.Quantity.ToString("0.###") },
                        { nameof(QuantityDialog.WeightFlag), item.WeightFlag },
                        { nameof(QuantityDialog.OnAcceptClick), EventCallback.Factory.Create<decimal>(this, quantity => ChangeQuantity(item, quantity)) },
                    });
                    break;
                case ModuleCodes.ChangePrice:
                    // The assignment inside the test keeps the authorizing worker for the
                    // callback; null means authorization was refused and the module stops.
                    if ((auth = await Authorize(ModuleKeyCode.DAILY_ADJUST_PRODUCT_PRICE)) == null) return;
                    await ShowDialog<ChangePriceForm>("改价", new Dictionary<string, object>()
                    {
                        { nameof(ChangePriceForm.Price), item.Price.ToString("0.00") },
                        { nameof(ChangePriceForm.OnAcceptClick), EventCallback.Factory.Create<decimal>(this, price => ChangePrice(item, price, auth)) },
                    });
                    break;
                case ModuleCodes.Discount:
                    if ((auth = await Authorize(ModuleKeyCode.DAILY_ADJUST_PRODUCT_PRICE)) == null) return;
                    await ShowDialog<DiscountDialog>("折扣", new Dictionary<string, object>() { { nameof(DiscountDialog.orderItem), item }, { nameof(DiscountDialog.auth), auth }, { nameof(DiscountDialog.OnAcceptClick), accepted } });
                    break;
                case ModuleCodes.Bargain:
                    if ((auth = await Authorize(ModuleKeyCode.DAILY_ADJUST_PRODUCT_PRICE)) == null) return;
                    await ShowDialog<BargainDialog>("议价", new Dictionary<string, object>() { { nameof(BargainDialog.orderItem), item }, { nameof(BargainDialog.auth), auth }, { nameof(BargainDialog.OnAcceptClick), accepted } });
                    break;
                case ModuleCodes.Gift:
                    if (await Authorize(ModuleKeyCode.SELL_GIVING_BUSINESS) == null) return;
                    await ShowDialog<GiftProductDialog>("赠送", new Dictionary<string, object>()
                    {
                        { nameof(GiftProductDialog.OrderItem), item },
                        { nameof(GiftProductDialog.OnAcceptClick), EventCallback.Factory.Create<Tuple<decimal, string>>(this, gift => GiftItem(item, gift.Item1, gift.Item2)) },
                    });
                    break;
                case ModuleCodes.Delete:
                    if (await Authorize(ModuleKeyCode.DELETE_AND_CANCEL) == null) return;
                    // Deletion needs DELETE_AND_CANCEL authorization and is logged; the last
                    // remaining line becomes selected.
                    orderObject.Items.Remove(item);
                    selectedOrderItem = orderObject.Items.LastOrDefault();
                    LogUtil.Info($"删除商品<{item.ProductName}>，数量<{item.Quantity}>");
                    await RefreshOrder();
                    break;
                case ModuleCodes.Spec:
                    // Items without ProductExt have no spec list, so the spec change quietly does
                    // nothing.
                    if (item.ProductExt == null) return;
                    await ShowDialog<SelectSpecDialog>("选择规格", new Dictionary<string, object>()
                    {
                        { nameof(SelectSpecDialog.ProductExt), item.ProductExt },
                        { nameof(SelectSpecDialog.SpecId), item.SpecId },
                        { nameof(SelectSpecDialog.IsModify), true },
                        { nameof(SelectSpecDialog.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e => ChangeSpec(item, (ProductExt)e.Data)) },
                    });
                    break;
                case ModuleCodes.Make:
                    await ShowDialog<SelectMakeDialog>("做法", new Dictionary<string, object>() { { nameof(SelectMakeDialog.OrderItem), item }, { nameof(SelectMakeDialog.OnAcceptClick), accepted } });
                    break;
                case ModuleCodes.WeightRound:
                    // Only weighed lines can be rounded; others get an error.
                    if (item.WeightFlag != 1)
                    {
                        await AlertDialog.ShowErrorMessage("只有称重商品可以称重取整");
                        return;
                    }
                    await ShowDialog<WeightRoundDialog>("称重取整", new Dictionary<string, object>() { { nameof(WeightRoundDialog.OrderItem), item }, { nameof(WeightRoundDialog.OnAcceptClick), accepted } });
                    break;
            }
        }

        /// <summary>
        /// 需要权限的操作：收银员没有权限时由有权限的人员授权
        /// </summary>
        private Task<AuthVModel> Authorize(ModuleKeyCode keyCode)
        {
            // Returns null when no authorization was given; every caller stops on null.
            return AuthDialogComp.Authorize(AlertDialog, keyCode);
        }

        /// <summary>
        /// 明细改了（弹窗交回）后重算
        /// </summary>
        private Task OnItemChanged(TransparentEventArgs args)
        {
            // Keeps the dialog's arguments on the page, then recalculates.
            _transparentEventArgs = args;
            return RefreshOrder();
        }

        private async Task ChangeQuantity(OrderItem item, decimal quantity)
        {
            item.Quantity = quantity;
            // Flavor lines follow the item quantity and both their amounts are recomputed; for
            // example a flavor priced 1.50 on quantity 3 becomes 4.50.
            item.Flavors?.ForEach(x =>
            {
                x.Quantity = quantity;
                x.Amount = x.ReceivableAmount = OrderBusiness.ToRound(x.Price * quantity);
            });
            await RefreshOrder();
        }

        /// <summary>
        /// 改价：议价商品的价格，不低于最低售价（设置不允许时）
        /// </summary>
        private async Task ChangePrice(OrderItem item, decimal price, AuthVModel auth)
        {
            // The minimum price rule applies only when the line sales setting is "1".
            if (price < item.MinPrice && BusinessDataCache.Cache.GetLineSalesSetting("disallow_sale_price_lt_min_price") == "1")
            {
                await AlertDialog.ShowErrorMessage($"单价不能低于最低售价{item.MinPrice:0.00}");
                return;
            }
            // Earlier manual price promotions are removed first so prices never stack; setting the
            // price back to the sale price leaves the line with none.
            item.Promotions.RemoveAll(x => PromotionEngine.ManualPriceTypes.Contains(x.PromotionType));
            if (price != item.SalePrice)
            {
                var promotion = PromotionBusiness.NewPromotion(item, PromotionType.BargainCommodity);
                promotion.BargainPrice = price;
                promotion.Reason = "改价";
                // Records which worker authorized the change.
                promotion.ModifyUser = auth.WorkerNo;
                item.Promotions.Add(promotion);
            }
            await RefreshOrder();
        }

        /// <summary>
        /// 赠送：整行赠送或拆出赠送的数量
        /// </summary>
        private async Task GiftItem(OrderItem item, decimal quantity, string reason)
        {
            var giftItem = item;
            // A partial gift splits the line. For example, quantity 5 with 2 given: the original
            // keeps 3 and a new line of 2 is inserted right after it and becomes the gift. A full
            // gift, or an item without ProductExt, makes the whole line the gift.
            if (quantity < item.Quantity && item.ProductExt != null)
            {
                item.Quantity -= quantity;
                giftItem = orderBusiness.NewOrderItem(orderObject, item.ProductExt, OrderItemJoinType.BySplitPolicy);
                giftItem.Quantity = quantity;
                orderObject.Items.Insert(orderObject.Items.IndexOf(item) + 1, giftItem);
            }
            // Manual price promotions are dropped and the gift promotion prices the line at 0.
            giftItem.Promotions.RemoveAll(x => PromotionEngine.ManualPriceTypes.Contains(x.PromotionType));
            var promotion = PromotionBusiness.NewPromotion(giftItem, PromotionType.Gifts);
            promotion.BargainPrice = 0m;
            promotion.Reason = reason;
            giftItem.Promotions.Add(promotion);
            giftItem.GiftQuantity = giftItem.Quantity;
            giftItem.GiftReason = reason;
            selectedOrderItem = giftItem;
            await RefreshOrder();
        }

        /// <summary>
        /// 换规格：按新的规格重新生成明细（数量、营业员不变）
        /// </summary>
        private async Task ChangeSpec(OrderItem item, ProductExt product)
        {
            // The new lines take the old item's place. If the item is no longer in the order the
            // index is -1 and Math.Max puts them at the start.
            var index = orderObject.Items.IndexOf(item);
            var newItem = orderBusiness.NewOrderItem(orderObject, product, item.JoinType);
            newItem.Quantity = item.Quantity;
            newItem.SalesCode = item.SalesCode;
            newItem.SalesName = item.SalesName;
            var result = orderBusiness.GenerateOrderItem(orderObject, product, newItem, true);
            // On failure the old item stays as it was.
            if (!result.Item1)
            {
                await AlertDialog.ShowErrorMessage(result.Item2);
                return;
            }
            orderObject.Items.Remove(item);
            orderObject.Items.InsertRange(Math.Max(index, 0), result.Item3);
            selectedOrderItem = result.Item3.LastOrDefault();
            await RefreshOrder();
        }

        /// <summary>
        /// 整单折扣、整单议价（须授权）
        /// </summary>
        private async Task OrderPromotionDialog<TDialog>(string title) where TDialog : BaseDialog<DialogResult>
        {
            if (orderObject.Items.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("没有商品");
                return;
            }
            var auth = await Authorize(ModuleKeyCode.DAILY_ADJUST_PRODUCT_PRICE);
            if (auth == null) return;
            // Parameters are passed by name strings, so every dialog type used here needs
            // orderObject, auth and OnAcceptClick parameters, or Blazor throws.
            await ShowDialog<TDialog>(title, new Dictionary<string, object>()
            {
                { "orderObject", orderObject },
                { "auth", auth },
                { "OnAcceptClick", EventCallback.Factory.Create<TransparentEventArgs>(this, OnItemChanged) },
            });
        }

        /// <summary>
        /// 挂单：保存当前订单，开始新的订单
        /// </summary>
        private async Task HangOrder()
        {
            if (orderObject.Items.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("没有商品，不能挂单");
                return;
            }
            // Kept in a local because NewOrder replaces orderObject; the ticket is printed for the
            // hung order.
            var hangOrder = orderObject;
            var orderTemp = await Invoke(() => orderBusiness.HangOrder(hangOrder));
            // A null result stops before printing and the current order stays open.
            if (orderTemp == null) return;
            await PrintHelper.PrintHangCheckoutTicket(PrintTicketEnum.SalesOrder, hangOrder);
            await NewOrder();
            await RefreshHangCount();
        }

        /// <summary>
        /// 取单：当前订单有商品时先把它挂单
        /// </summary>
        private async Task TakeOrder()
        {
            if (orderObject.Items.Count > 0)
            {
                if (await AlertDialog.ShowConfirm("当前订单还有商品，先挂单再取单？") != DialogResult.Yes) return;
                await HangOrder();
                // If hanging failed the order still has items, and taking an order is abandoned.
                if (orderObject.Items.Count > 0) return;
            }
            await ShowDialog<SelectTempOrderForm>("取单", new Dictionary<string, object>()
            {
                { nameof(SelectTempOrderForm.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, async e =>
                    {
                        orderObject = (OrderObject)e.Data;
                        // Same null guard as for a resumed power-off order.
                        orderObject.Promotions ??= new List<PromotionOrder>();
                        selectedOrderItem = orderObject.Items.LastOrDefault();
                        await RefreshOrder();
                    }) },
            });
            // The count is refreshed after the dialog whether or not an order was taken.
            await RefreshHangCount();
        }

        /// <summary>
        /// 清空订单（须有删除权限）
        /// </summary>
        private async Task ClearOrder()
        {
            if (orderObject.Items.Count == 0) return;
            // The confirm comes before authorization, so no one is asked to authorize a clear the
            // cashier then cancels.
            if (await AlertDialog.ShowConfirm("清空当前订单的所有商品？") != DialogResult.Yes) return;
            if (await Authorize(ModuleKeyCode.DELETE_AND_CANCEL) == null) return;
            await NewOrder();
        }

        /// <summary>
        /// 营业员：已有营业员时可取消，否则选择（选中的商品或整单）
        /// </summary>
        private async Task SelectSales()
        {
            // The order-wide staff comes first; otherwise the selected line's staff is looked up
            // by number in the worker cache.
            var current = salesTemp ?? (selectedOrderItem?.SalesCode == null ? null : BusinessDataCache.Cache.Workers?.Find(x => x.No == selectedOrderItem.SalesCode));
            if (current != null)
            {
                await ShowDialog<SalesDetailInfoDialog>("营业员", new Dictionary<string, object>()
                {
                    { nameof(SalesDetailInfoDialog.Sales), current },
                    { nameof(SalesDetailInfoDialog.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, async e =>
                        {
                            // Cancelling removes the staff from every line carrying that number,
                            // not just the selected one, and clears the order-wide staff.
                            orderObject.Items.FindAll(x => x.SalesCode == current.No).ForEach(x => { x.SalesCode = null; x.SalesName = null; });
                            salesTemp = null;
                            await RefreshOrder();
                        }) },
                });
                return;
            }
            await ShowDialog<SelectSalesDialog>("选择营业员", new Dictionary<string, object>()
            {
                { nameof(SelectSalesDialog.Selected), current },
                { nameof(SelectSalesDialog.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, async e =>
                    {
                        var (salesType, worker) = (Tuple<string, Worker>)e.Data;
                        // Type "order" applies to every line and makes the worker order-wide for
                        // later lines; any other type applies only to the selected line, if there
                        // is one, and leaves salesTemp unchanged.
                        var items = salesType == "order" ? orderObject.Items : new List<OrderItem>() { selectedOrderItem }.FindAll(x => x != null);
                        items.ForEach(x => { x.SalesCode = worker.No; x.SalesName = worker.Name; });
                        salesTemp = salesType == "order" ? worker : salesTemp;
                        await RefreshOrder();
                    }) },
            });
        }

        /// <summary>
        /// 整单促销方案：取消或恢复本单参与的方案
        /// </summary>
        private async Task SelectPromotionPlan()
        {
            var cancelIds = orderObject.CancelPromotionIds ?? new List<string>();
            // Order promotions with OnlineFlag 1 are grouped by promotion id with their discounts
            // summed; for example two lines of 3.00 and 2.00 under one id form one group of 5.00.
            var groups = orderObject.Promotions.FindAll(x => x.OnlineFlag == 1).GroupBy(x => x.PromotionId).Select(g => new PromotionOrderGroup()
            {
                PromotionId = g.Key,
                Name = g.First().Reason,
                PromotionPlan = g.First().PromotionPlan,
                DiscountAmount = g.Sum(x => x.DiscountAmount),
                Promotions = g.ToList(),
            }).ToList();
            // Cancelled ids no longer on the order are added back as cancelled groups so they can
            // be restored; the title comes from the cached promotion, or the id when none is
            // found.
            groups.AddRange(cancelIds.Where(id => !groups.Exists(x => x.PromotionId == id)).Select(id => new PromotionOrderGroup()
            {
                PromotionId = id,
                Name = BusinessDataCache.Cache.PromotionEntitys?.Find(x => x.Ticket.Id == id)?.Ticket.Title ?? id,
                Cancelled = true,
            }));
            if (groups.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("本单没有整单促销");
                return;
            }
            await ShowDialog<SelectPromotionPlanForm>("促销方案", new Dictionary<string, object>()
            {
                { nameof(SelectPromotionPlanForm.promotionOrderGroupList), groups },
                { nameof(SelectPromotionPlanForm.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, async e =>
                    {
                        // The groups marked cancelled in the dialog replace the whole cancel list,
                        // and RefreshOrder recalculates without them.
                        orderObject.CancelPromotionIds = ((List<PromotionOrderGroup>)e.Data).FindAll(x => x.Cancelled).Select(x => x.PromotionId).ToList();
                        await RefreshOrder();
                    }) },
            });
        }

        /// <summary>
        /// 满赠：选择赠品，赠品作为0元的赠送明细加入
        /// </summary>
        private async Task SelectGiftProduct()
        {
            // Takes the first promotion with gift products whose reason no line's GiftReason uses
            // yet, so each gift promotion is offered once.
            var giftPromotion = orderObject.Promotions.Find(x => x.GiftProducts != null && x.GiftProducts.Count > 0
                && !orderObject.Items.Exists(i => i.GiftReason == x.Reason));
            if (giftPromotion == null)
            {
                await AlertDialog.ShowErrorMessage("本单没有可选的赠品");
                return;
            }
            await ShowDialog<SelectGiftProductForm>("选赠品", new Dictionary<string, object>()
            {
                { nameof(SelectGiftProductForm.promotionOrder), giftPromotion },
                { nameof(SelectGiftProductForm.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, async e =>
                    {
                        foreach (var gift in (List<PromotionGiftProduct>)e.Data)
                        {
                            // Gifts whose product is not in the saleable list are skipped with no
                            // message.
                            var product = allProducts.Find(x => x.Id == gift.ProductId);
                            if (product == null) continue;
                            var giftItem = orderBusiness.NewOrderItem(orderObject, product, OrderItemJoinType.Normal);
                            // A quantity of 0 or less becomes 1.
                            giftItem.Quantity = gift.Quantity > 0m ? gift.Quantity : 1m;
                            var promotion = PromotionBusiness.NewPromotion(giftItem, PromotionType.Gifts);
                            promotion.BargainPrice = 0m;
                            promotion.Reason = giftPromotion.Reason;
                            promotion.PromotionId = giftPromotion.PromotionId;
                            giftItem.Promotions.Add(promotion);
                            giftItem.GiftQuantity = giftItem.Quantity;
                            giftItem.GiftReason = giftPromotion.Reason;
                            orderObject.Items.Add(giftItem);
                            selectedOrderItem = giftItem;
                        }
                        await RefreshOrder();
                    }) },
            });
        }

        /// <summary>
        /// 上一单的交易号（结账或退货后显示实收、找零）
        /// </summary>
        string lastTradeNo;

        /// <summary>
        /// 结账：有商品时打开结账弹窗，完成后开始新的订单
        /// </summary>
        private async Task Checkout()
        {
            //快捷键“+”按在搜索框里时也进了搜索框
            if (SearchText?.Trim() == "+")
            {
                ClearSearchText();
            }
            if (orderObject.Items.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("没有商品，不能结账");
                return;
            }
            // When the sale finishes, OnCheckoutFinished replaces orderObject with a new empty
            // order, so the test below finds no items.
            await AlertDialog.ShowDialog<CheckoutDialog, DialogResult>(new DialogCompOption()
            {
                Title = "结账",
                Size = BootstrapBlazor.Components.Size.ExtraLarge,
                ComponentParamters = new Dictionary<string, object>()
                {
                    { nameof(CheckoutDialog.orderObject), orderObject },
                    { nameof(CheckoutDialog.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, OnCheckoutFinished) },
                }
            });
            if (SearchText?.Trim() == "+")
            {
                ClearSearchText();
            }
            //返回收银页（没有完成）：订单记下了会员与已做的支付
            if (orderObject.Items.Count > 0)
            {
                // The dialog may have set a member or taken payments; totals are recomputed
                // without a full RefreshOrder.
                member = orderObject.Member;
                ShowTotals();
            }
        }

        /// <summary>
        /// 结账完成：开始新的订单，显示上一单的实收与找零
        /// </summary>
        private async Task OnCheckoutFinished(TransparentEventArgs args)
        {
            var finished = (OrderObject)args.Data;
            // NewOrder runs first because its ShowTotals resets realPayAmount and changeAmount;
            // setting them afterwards keeps the last trade's figures on screen.
            await NewOrder();
            lastTradeNo = finished.TradeNo;
            // Paid is the sum of InputAmount over every pay except the PAYMODE_CODE_MALING pay
            // mode; for example cash 100.00 plus that pay mode's 0.37 shows 100.00.
            realPayAmount = finished.Pays.FindAll(x => x.No != BusinessConsts.PAYMODE_CODE_MALING).Sum(x => x.InputAmount);
            changeAmount = finished.ChangeAmount;
        }

        /// <summary>
        /// 退货（须有退货权限）：按原单交易号退全部或部分商品
        /// </summary>
        private async Task Refund()
        {
            if (await Authorize(ModuleKeyCode.REFUND_BUSINESS) == null) return;
            await ShowDialog<SelectRefundDialog>("退货", new Dictionary<string, object>()
            {
                { nameof(SelectRefundDialog.OrderItem), selectedOrderItem },
                { nameof(SelectRefundDialog.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, e =>
                    {
                        var refund = (OrderObject)e.Data;
                        lastTradeNo = refund.TradeNo;
                        realPayAmount = refund.PaidAmount;
                        // Only the display fields change; the current order is left untouched, and
                        // no change is shown for a refund.
                        changeAmount = 0m;
                    }) },
            });
        }

        /// <summary>
        /// 打开弹窗
        /// </summary>
        private Task<DialogResult> ShowDialog<TDialog>(string title, Dictionary<string, object> parameters) where TDialog : BaseDialog<DialogResult>
        {
            // Opens with the default dialog size and returns the dialog's result.
            return AlertDialog.ShowDialog<TDialog, DialogResult>(new DialogCompOption() { Title = title, ComponentParamters = parameters });
        }

        #endregion

        /// <summary>
        /// Detaches the scanner and dialog handlers so the disposed page is no longer called back
        /// on a scan, or when a dialog shows or closes.
        /// </summary>
        public void Dispose()
        {
            this._warned= false;
            // Cleared only while this page is current, so a newer page keeps receiving scans.
            if (_current == this) _current = null;
            KeyService.UnRegisterKeyInputCallback(this);
            KeyService.CloseShortcutKey(this);
            EventsManager.MsgEvent.RemoveListener(BusinessConsts.PRODUCT_CHANGE, OnProductChange, this);
            EventsManager.MsgEvent.RemoveListener(BusinessConsts.HOTSELLING_PRODUCT_CHANGE, OnHotSellingProductChange, this);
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
                // The page takes scan results again once the dialog has closed.
                ScanBarcode.OnScanCompleted -= Scan_OnCompletedCall;
                // Removing right before adding keeps a single subscription even when the handler
                // was still attached, so one scan is never handled twice.
                ScanBarcode.OnScanCompleted += Scan_OnCompletedCall;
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
