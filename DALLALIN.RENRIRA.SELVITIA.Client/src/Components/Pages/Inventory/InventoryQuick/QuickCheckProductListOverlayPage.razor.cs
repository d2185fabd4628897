/*
 * Shows a stock-count page where the user picks products and enters a counted quantity for each
 * product spec in one warehouse. Categories load into a two-level sidebar, and product rows are
 * fetched page by page using the shared RequestData, which tab clicks, search, scans and paging
 * change before each call to Query. Counts are entered with a row stepper or a dialog and kept in
 * SelectedItems, keyed by specId. After every query, RefreshProductSelectInfo copies those counts
 * back onto the new rows. Submitting turns SelectedItems into ticket detail lines, saves the
 * ticket, then offers to audit it or go back to the quick inventory list.
 */
#pragma warning disable CA1416


using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryQuick;

public class QuickCheckProductListOverlayPage : BaseOverlayComp
{
    /// <summary>
    /// 默认分类（全部商品）
    /// </summary>
    private static readonly TextValueChildrenVModel<long> defTab = new TextValueChildrenVModel<long> { Text = "全部商品", Value = 0 };

    /// <summary>
    /// Used only by LoadCategoryTabs to fetch the flat category list.
    /// </summary>
    [Inject]
    private BaseDataService BaseDataService { get; set; }

    /// <summary>
    /// Used to query products, submit the count ticket and audit it.
    /// </summary>
    [Inject]
    private QuickInventoryService QuickInventoryService { get; set; }

    /// <summary>
    /// 提交参数
    /// </summary>
    [Parameter] [EditorRequired] public QuickInventorySubmitRequest SubmitData { get; set; } = default!;

    /// <summary>
    /// Entered counts keyed by specId. Each value is a product row dictionary carrying at least
    /// specId, checkQuantity and batchNo. The same instance goes to the detail page and drives the
    /// footer totals.
    /// </summary>
    [Parameter] public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = new Dictionary<long, Dictionary<string, object>>();

    /// <summary>
    /// 顶级分类
    /// </summary>
    List<TextValueChildrenVModel<long>> Tabs { get; set; } = new();

    //当前分类
    TextValueChildrenVModel<long>? CurTab { get; set; }

    //当前子分类
    TextValueChildrenVModel<long>? CurChildTab { get; set; }

    /// <summary>
    /// The query state that Query always sends. InitRequestData, TabChange, TabChildChange, Search
    /// and Paging change it before querying.
    /// </summary>
    private QuickInventoryProductRequest RequestData = new();

    /// <summary>
    /// The current product page, replaced on every query and bound to the list component.
    /// </summary>
    private PageData<Dictionary<string, object>> Result { get; set; } = new();

    /// <summary>
    /// Category loading runs inside Invoke, and its outcome goes into IsLoadSuccess. The first
    /// product query follows, with the warehouse already set on RequestData.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        IsLoadSuccess = await Invoke(() =>
        {
            InitRequestData();
            return LoadTabs();
        });
        await Query();
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Resets the query through Init, then sets the ticket's warehouse again, so every reset query
    /// stays limited to that warehouse.
    /// </summary>
    void InitRequestData()
    {
        RequestData.Init();
        RequestData.warehouseId = SubmitData.warehouseId;
    }


    /// <summary>
    /// 加载分类Tab
    /// </summary>
    /// <returns></returns>
    async Task LoadTabs()
    {
        //获取所有商品类别
        await LoadCategoryTabs();
        // LoadCategoryTabs assigns a new list to Tabs, so the "all products" tab can only be
        // inserted after it runs. Its Value of 0 becomes categoryId when that tab is clicked.
        Tabs.Insert(0, defTab);

        // Selects the "all products" tab at start. CurChildTab stays null until a tab with
        // children is clicked.
        CurTab = Tabs.FirstOrDefault();
    }

    /// <summary>
    /// 加载类目分类
    /// </summary>
    /// <returns></returns>
    async Task LoadCategoryTabs()
    {
        // Fetches every category in one call with an empty request, then builds the tree in
        // memory.
        var categorys = await BaseDataService.AllCategoryList(new BaseDataRequest());

        // 构建层级结构
        var topLevelCategories = categorys.Where(o => o.parentId == 0).ToList();
        // Keeps only two levels: categories with parentId 0 and their direct children. For
        // example, A(id 5, parent 0), B(id 7, parent 5) and C(id 9, parent 7) give tab A with
        // child B, and C never appears.
        Tabs = topLevelCategories.Select(o => new TextValueChildrenVModel<long>
        {
            Text = o.name,
            Value = o.id,
            Children = categorys.Where(oo => oo.parentId == o.id)
                .Select(a => new TextValueChildrenVModel<long>
                {
                    Text = a.name,
                    Value = a.id,
                }).ToList()
        }).ToList();

        // 添加全部选项
        foreach (var tab in Tabs)
        {
            // Only tabs that have children get the extra "全部" entry. Tabs without children are
            // left as they are.
            if (!tab.Children.IsNullOrEmpty())
            {
                // This entry carries the parent's own id, so picking it queries the whole parent
                // category.
                tab.Children.Insert(0, new TextValueChildrenVModel<long> { Text = "全部", Value = tab.Value });
            }
        }
    }


    protected override async Task OnEsc()
    {
        // Closes at once if the ticket already has an id or nothing has been counted yet, because
        // then there are no unsaved counts to lose.
        if (SubmitData.ticketId>0 || SelectedItems.IsNullOrEmpty())
        {
            await Close();
            return;
        }
        else
        {
            // Passes Close to Invoke with a prompt warning that the ticket's selected products
            // will be cleared on leaving.
            await Invoke(Close, null, "返回将清除单据已选商品，确定离开？");
        }
    }

    /// <summary>
    /// 切换类别
    /// </summary>
    /// <param name="tab"></param>
    /// <returns></returns>
    async Task TabChange(TextValueChildrenVModel<long> tab)
    {
        CurTab = tab;
        // For a tab with children this is the "全部" entry, whose value equals the tab's id, so the
        // highlighted child matches the categoryId set below. For a tab without children it is
        // null.
        CurChildTab = CurTab.Children.FirstOrDefault();

        //查询商品
        RequestData.pageNumber = 1;
        // pageNumber goes back to 1 so the new category starts on its first page. The "all
        // products" tab sends 0.
        RequestData.categoryId = CurTab.Value;
        await Query();
    }

    /// <summary>
    /// 切换类别
    /// </summary>
    /// <param name="tab"></param>
    /// <returns></returns>
    async Task TabChildChange(TextValueChildrenVModel<long> tab)
    {
        CurChildTab = tab;
        //查询商品
        RequestData.pageNumber = 1;
        // Narrows the query to the child's id, while CurTab stays on the parent.
        RequestData.categoryId = CurChildTab.Value;
        await Query();
    }


    async Task ScanValueChanged(string value)
    {
        await Search(value);
        // Clears the scanned code after the search, so later paging or tab queries are not
        // filtered by it.
        RequestData.keyword = string.Empty;
    }

    async Task Search(string value)
    {
        // Rebuilds RequestData through InitRequestData and highlights the "all products" tab
        // before querying by keyword.
        InitRequestData();
        CurTab = Tabs.FirstOrDefault();
        RequestData.keyword = value;
        await Query();
        // If exactly one row matches, such as a unique barcode scan, its quantity dialog opens
        // straight away. Zero or several matches just show the list.
        if (Result.list.Count == 1)
        {
            var item = Result.list.FirstOrDefault();
            await ShowCheckQuantityDailog(item);
        }
    }

    async Task Paging(int step)
    {
        // Moves relative to the current page. From page 2, a step of +1 gives 3 and a step of -1
        // gives 1.
        RequestData.pageNumber += step;
        await Query();
    }

    async Task Query()
    {
        await InvokeInLoading(async () =>
        {
            // Runs inside InvokeInLoading. RefreshPageData gets the previous Result and
            // RequestData to build the new page data.
            var result = await QuickInventoryService.QuickInventoryProductQuery(RequestData);
            Result = RefreshPageData(Result, result, RequestData);
            //加载已选商品
            RefreshProductSelectInfo();
            StateHasChanged();
        });
    }

    /// <summary>
    /// 加载商品数据
    /// </summary>
    /// <returns></returns>
    private void RefreshProductSelectInfo()
    {
        // Rows found in SelectedItems take that entry's count and batch. All other rows are set to
        // 0 and an empty batch, so no stale value from the server stays on screen.
        foreach (var item in Result.list)
        {
            var specId = item.GetValueOrDefault("specId").ToLong();
            var selItem = SelectedItems.GetValueOrDefault(specId);
            if (selItem != null)
            {
                item["checkQuantity"] = selItem.GetValueOrDefault("checkQuantity");
                item["batchNo"] = selItem.GetValueOrDefault("batchNo");
            }
            else
            {
                item.Remove("checkQuantity");
                item["checkQuantity"] = 0;
                item["batchNo"] = string.Empty;
            }
        }
    }

    /// <summary>
    /// 输入盘点数量
    /// </summary>
    /// <returns></returns>
    Task InputCheckQuantity(Dictionary<string, object> item, decimal quantity)
    {
        // Stepper path: keeps the batch already on the row and uses the shared update logic.
        var batchNo = item.GetValueOrDefault("batchNo").ToStr();
        var data = new InventoryQuantityVModel
        {
            Quantity = quantity,
            BatchNo = batchNo
        };
        return InputCheckQuantity(item, data);
    }

    /// <summary>
    /// 输入盘点数量
    /// </summary>
    /// <returns></returns>
    Task InputCheckQuantity(Dictionary<string, object> item, InventoryQuantityVModel data)
    {
        // Four cases. Known spec with quantity > 0: update the entry and the row. Known spec with
        // quantity ≤ 0: clear the row and remove the entry. New spec with quantity > 0: add the
        // row. New spec with quantity ≤ 0: no change. For example, setting spec 42 to 3 adds it;
        // setting it back to 0 removes it.
        var specId = item.GetValueOrDefault("specId").ToLong();
        var selItem = SelectedItems.GetValueOrDefault(specId);
        if (selItem != null)
        {
            //有输入，则更新
            if (data.Quantity > 0)
            {
                selItem["checkQuantity"] = data.Quantity;
                selItem["batchNo"] = data.BatchNo;

                item["checkQuantity"] = data.Quantity;
                item["batchNo"] = data.BatchNo;
            }
            else// 如果input数量等于0，则移除该item
            {
                //清空输入框
                item["checkQuantity"] = 0;
                item["batchNo"] = string.Empty;
                SelectedItems.Remove(specId);
            }
        }
        else
        {
            if (data.Quantity > 0)
            {
                item["checkQuantity"] = data.Quantity;
                item["batchNo"] = data.BatchNo;
                // Stores the row object itself, so the entry and the visible row are the same
                // dictionary until a query loads new row objects.
                SelectedItems[specId] = item;
            }
        }

        // Re-renders so the footer count and quantity total reflect the change.
        StateHasChanged();
        return Task.CompletedTask;
    }

    /// <summary>
    /// 显示已盘点商品明细
    /// </summary>
    /// <returns></returns>
    async Task ShowCheckDetails()
    {
        var parameters = new Dictionary<string, object>
        {
            ["SubmitData"] = SubmitData,
            ["SelectedItems"] = SelectedItems
        };
        // Passes the same SubmitData and SelectedItems instances to the detail page. The bool
        // result is ignored.
        await OverlayCompService.ShowPageAsync<QuickCheckProductListShopCartOverlayPage, bool>(parameters, false);
        // Syncs the visible rows with any counts changed or removed on the detail page.
        RefreshProductSelectInfo();
    }


    protected override async Task OnEnter()
    {
        // Stays null unless the submit inside InvokeInLoading assigns it, and only a non-null
        // ticket continues to the follow-up choice.
        BaseTicketVModel ticket = null;
        await InvokeInLoading(async () =>
        {
            // Each selected entry becomes one detail line, with specId, checkQuantity and batchNo
            // converted from the stored values.
            SubmitData.details = SelectedItems.Values.Select(kv => new QucikInventorySubmitDetailRequest
            {
                specId = kv.GetValueOrDefault("specId").ToLong(),
                checkQuantity = kv.GetValueOrDefault("checkQuantity").ToDecimal(),
                batchNo = kv.GetValueOrDefault("batchNo").ToStr()
            }).ToList();
            ticket = await QuickInventoryService.QuickInventorySubmit(SubmitData);

        });

        if (ticket != null)
        {
            // Shows the saved ticket number. The yes branch audits the ticket and the no branch
            // returns to the list.
            await InvokeAfterTicketSuccess("快速盘点单保存成功", ticket.ticketNo,
                funcYes: async () =>
                {
                    await InvokeInLoading(async () =>
                    {
                        // Audits by ticketId. The second delegate given to InvokeInLoading shows
                        // the audit message and goes back to the quick inventory list.
                        await QuickInventoryService.QuickInventoryAudit(ticket.ticketId);
                    }, async () =>
                    {
                        await ShowInfo("审核成功");
                        await NavigateTo("inventory/quick/list");
                    });
                },
                funcNo: async () =>
                {
                    await NavigateTo("inventory/quick/list");
                }
            );
        }

    }
    /// <summary>
    /// 显示盘点商品数量填写对话框
    /// </summary>
    /// <returns></returns>
    async Task ShowCheckQuantityDailog(Dictionary<string, object> item)
    {
        // Keys use nameof so they match the dialog's parameter names. The row's current count and
        // batch become the dialog's starting values.
        var parameters = new Dictionary<string, object>
        {
            // 基础信息
            [nameof(CheckProductQuantityDialog.WarehouseId)] = SubmitData.warehouseId,
            [nameof(CheckProductQuantityDialog.SpecId)] = item.GetValueOrDefault("specId").ToLong(),
            [nameof(CheckProductQuantityDialog.ProductName)] = item.GetValueOrDefault("productName").ToStr(),
            [nameof(CheckProductQuantityDialog.ProductNo)] = item.GetValueOrDefault("productNo").ToStr(),
            [nameof(CheckProductQuantityDialog.BatchStockFlag)] = item.GetValueOrDefault("batchStockFlag").ToInt(),
            [nameof(CheckProductQuantityDialog.BatchNo)] = item.GetValueOrDefault("batchNo").ToStr(),

            // 盘点数量
            [nameof(CheckProductQuantityDialog.CheckQuantity)] = item.GetValueOrDefault("checkQuantity").ToDecimal(),
            [nameof(CheckProductQuantityDialog.CheckQuantityChanged)] = EventCallback.Factory.Create<InventoryQuantityVModel>(this, async (data) =>
            {
                // Sends the dialog result through InputCheckQuantity for the same row, so dialog
                // input follows the same add, update and remove rules as the stepper.
                await InputCheckQuantity(item, data);
            }),

        };

        await OverlayCompService.ShowDialogAsync<CheckProductQuantityDialog>(parameters, true);
    }

    /// <summary>
    /// 页面布局
    /// </summary>
    /// <param name="builder"></param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Wraps the page in the overlay layout, with BuildPageContent as its child content.
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildPageContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// 页面内容
    /// </summary>
    /// <param name="builder"></param>
    void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-pl-page");

        // 标题栏
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "b-pl-page__header");
        builder.OpenComponent<NavBarComp>(4);
        builder.AddComponentParameter(5, "Title", "盘点商品");
        // The header back button goes through OnEsc, so it uses the same leave confirmation as the
        // escape key.
        builder.AddComponentParameter(6, "OnGoBack", new Func<Task>(async () => await OnEsc()));
        builder.CloseComponent();
        builder.CloseElement();

        // 内容区
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "b-pl-page__content");

        // 搜索
        builder.OpenComponent<SearchComp>(9);
        builder.AddComponentParameter(10, "Class", "b-pl-page__search");
        builder.AddComponentParameter(11, "Icon", TextInputIcon.Search);
        builder.AddComponentParameter(12, "Placeholder", "商品名称、条码、助记码、规格码");
        builder.AddComponentParameter(13, "ShowScan", true);
        // Typed searches go straight to Search. Scans go through ScanValueChanged, which also
        // clears the keyword afterward.
        builder.AddComponentParameter(14, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
        builder.AddComponentParameter(15, "OnScan", EventCallback.Factory.Create<string>(this, ScanValueChanged));
        builder.CloseComponent();

        // 分类侧边栏
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "m-sidebar b-pl-page__sidebar");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "m-sidebar__nav");
        builder.OpenElement(20, "ul");
        builder.AddAttribute(21, "class", "m-sidebar__nav-list");
        foreach (var tab in Tabs)
        {
            // The sequence numbers are the same on every loop pass, as Blazor's diffing expects
            // for one source position.
            builder.OpenElement(22, "li");
            // A tab counts as active when its value equals the current tab's value.
            builder.AddAttribute(23, "class", "m-sidebar__nav-item " + (tab.Value == CurTab?.Value ? "m-sidebar__nav-item--active" : string.Empty));
            // Each pass of foreach has its own tab variable, so each item passes its own tab.
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await TabChange(tab)));
            builder.AddContent(25, tab.Text);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "m-sidebar__content");

        // 子分类
        if (CurTab != null && CurTab.Children.Count > 0)
        {
            // Shown only when the current tab has children, bound to CurChildTab for the
            // highlight.
            builder.OpenComponent<TagGroupPartOverlayComp<TextValueChildrenVModel<long>, long>>(28);
            builder.AddComponentParameter(29, "Class", "b-pl-page__category-nav");
            builder.AddComponentParameter(30, "OverlayClass", "m-mud-overlay-content--full");
            builder.AddComponentParameter(31, "Items", CurTab.Children);
            builder.AddComponentParameter(32, "Absolute", true);
            builder.AddComponentParameter(33, "SelectItem", CurChildTab);
            builder.AddComponentParameter(34, "OnSelectedCallback", new Func<TextValueChildrenVModel<long>, Task>(item => TabChildChange(item)));
            builder.CloseComponent();
        }

        // 商品列表
        builder.OpenComponent<ListPagingComp<Dictionary<string, object>>>(35);
        builder.AddComponentParameter(36, "Class", "flex-1 overflow-y-auto");
        builder.AddComponentParameter(37, "ListClass", "b-pl-page__product-list");
        builder.AddComponentParameter(38, "ItemClass", "b-product-item");
        // Paging, item clicks (opening the quantity dialog) and row rendering all go through this
        // list component.
        builder.AddComponentParameter(39, "PageData", Result);
        builder.AddComponentParameter(40, "OnPaging", new Func<int, Task>(Paging));
        builder.AddComponentParameter(41, "OnChangedItem", new Func<Dictionary<string, object>, Task>(item => ShowCheckQuantityDailog(item)));
        builder.AddAttribute(42, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder => BuildProductItem(itemBuilder, item)));
        builder.CloseComponent();

        // Closes, in order, the sidebar content, the sidebar and the content area.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // 底部栏
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "b-pl-page__footer");

        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "m-prompt");
        builder.AddMarkupContent(47, "<label class=\"m-prompt__label\">查看详情</label>");
        builder.OpenElement(48, "button");
        builder.AddAttribute(49, "class", "m-prompt__action-btn");
        builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowCheckDetails));
        builder.AddMarkupContent(51, "<span>已盘商品</span><i class=\"iconfont icon-double-arrow-right\"></i>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "m-total-bar b-pl-page__total-bar");
        builder.OpenElement(54, "div");
        builder.AddAttribute(55, "class", "m-total-bar__total");
        builder.AddMarkupContent(56, "<span class=\"m-total-bar__text\">已盘件数</span>");
        builder.OpenElement(57, "span");
        builder.AddAttribute(58, "class", "m-total-bar__count");
        // Counts distinct specs counted, not units. Specs counted as 3 and 1.5 show 2 here and 4.5
        // in the quantity total below.
        builder.AddContent(59, SelectedItems.Count);
        builder.CloseElement();
        builder.AddMarkupContent(60, "<span class=\"m-total-bar__text\">，数量</span>");
        builder.OpenElement(61, "span");
        builder.AddAttribute(62, "class", "m-total-bar__count");
        builder.AddContent(63, SelectedItems.Values.Sum(o => o.GetValueOrDefault("checkQuantity").ToDecimal()));
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(64, "button");
        builder.AddAttribute(65, "class", "m-total-bar__btn m-total-bar__btn--primary");
        // Submits the current counts through OnEnter.
        builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
        builder.AddContent(67, "盘好了");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // 悬浮扫码
        builder.OpenComponent<FloatingBallComp>(68);
        // The floating scan button goes through the same path as the search bar's scan.
        builder.AddComponentParameter(69, "ScanValueChanged", EventCallback.Factory.Create<string>(this, ScanValueChanged));
        builder.CloseComponent();
    }

    /// <summary>
    /// 商品项
    /// </summary>
    /// <param name="builder"></param>
    /// <param name="item"></param>
    void BuildProductItem(RenderTreeBuilder builder, Dictionary<string, object> item)
    {
        builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(0);
        builder.AddComponentParameter(1, "Item", item);
        // Each list item wraps the row-specific content built by BuildProductItemContent.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(contentBuilder => BuildProductItemContent(contentBuilder, item)));
        builder.CloseComponent();
    }

    /// <summary>
    /// 商品项内容
    /// </summary>
    /// <param name="builder"></param>
    /// <param name="item"></param>
    void BuildProductItemContent(RenderTreeBuilder builder, Dictionary<string, object> item)
    {
        // 图片与库存
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-product-item__thumb");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "b-product-item__image");
        builder.OpenComponent<ImgComp>(4);
        // Falls back to the bundled empty image when the row has no picture.
        builder.AddComponentParameter(5, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
        builder.AddComponentParameter(6, "ImgDefUrl", "/images/empty/product_image_empty.png");
        builder.AddComponentParameter(7, "Alt", item.GetValueOrDefault("productName").ToStr());
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "b-product-item__stock");
        builder.AddContent(10, "库存 ");
        builder.AddContent(11, item.GetValueOrDefault("stockQuantity").ToDecimal());
        builder.CloseElement();
        builder.CloseElement();

        // 商品信息
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "b-product-item__content");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "b-product-item__name");
        builder.AddContent(16, item.GetValueOrDefault("productName"));
        builder.CloseElement();
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "b-product-item__barcode");
        builder.AddContent(19, item.GetValueOrDefault("productNo"));
        builder.CloseElement();
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "b-product-item__spec-field");
        builder.AddMarkupContent(22, "<label>规格&nbsp;</label>");
        builder.OpenElement(23, "span");
        builder.AddContent(24, item.GetValueOrDefault("specName"));
        builder.CloseElement();
        builder.CloseElement();

        // 盘点数量
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "d-flex align-center mt-auto");
        builder.OpenComponent<StepperComp>(27);
        builder.AddComponentParameter(28, "Class", "b-product-item__stepper");
        builder.AddComponentParameter(29, "Format", NumberInputFormat.Decimal4);
        // The stepper cannot go below 0, and a 0 removes the spec from SelectedItems through
        // InputCheckQuantity.
        builder.AddComponentParameter(30, "Min", (decimal?)0m);
        // Shows the row's count, which RefreshProductSelectInfo has already filled from
        // SelectedItems or set to 0.
        builder.AddComponentParameter(31, "Value", item.GetValueOrDefault("checkQuantity").ToDecimal());
        builder.AddComponentParameter(32, "OnValueChanged", new Func<decimal, Task>(async val => await InputCheckQuantity(item, val)));
        builder.CloseComponent();
        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "b-product-item__unit");
        builder.AddContent(35, item.GetValueOrDefault("unitName"));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

}
