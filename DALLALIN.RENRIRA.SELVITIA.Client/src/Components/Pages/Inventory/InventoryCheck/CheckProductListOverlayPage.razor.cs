/*
 * Shows a paged, tab-filtered product list for filling in an inventory check and submits the
 * counted quantities. On start it builds the request from the apply ticket, builds the tabs from
 * the ticket's brands, suppliers or categories, and runs the first query. Tab clicks, searches,
 * scans and paging each change the shared RequestData and call Query. Quantities entered in a
 * row's stepper or in the quantity dialog go through InputCheckQuantity, which keeps SelectedItems
 * (keyed by specId) and the visible rows in step. Enter submits every selected row. The markup is
 * built by hand through RenderTreeBuilder.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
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

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryCheck;

public class CheckProductListOverlayPage : BaseOverlayComp
{
    /// <summary>
    /// Added as a valueless attribute on every element built here, so the page's scoped style rules
    /// match those elements.
    /// </summary>
    private const string ScopeId = "b-4b3e2d09gj";
    /// <summary>
    /// Static instance with Value 0, inserted at the head of Tabs on every load as the default tab.
    /// </summary>
    private static readonly TextValueChildrenVModel<long> defTab = new TextValueChildrenVModel<long>()
    {
        Text = "全部商品",
        Value = 0
    };
    [Inject] private BaseDataService BaseDataService { get; set; }
    [Inject] private InventoryCheckService InventoryCheckService { get; set; }
    [Parameter][EditorRequired] public InventoryCheckApplyExtendVModel ApplyTicket { get; set; }
    [Parameter][EditorRequired] public InventoryCheckVModel CheckTicket { get; set; }
    /// <summary>
    /// Counted rows keyed by specId; each value is a product row dictionary carrying
    /// "checkQuantity" and "batchNo". The same dictionary instance is handed to the shopping-cart
    /// page and to the submit call.
    /// </summary>
    [Parameter] public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = new Dictionary<long, Dictionary<string, object>>();
    private List<TextValueChildrenVModel<long>> Tabs { get; set; } = new List<TextValueChildrenVModel<long>>();
    private TextValueChildrenVModel<long> CurTab { get; set; }
    private TextValueChildrenVModel<long> CurChildTab { get; set; }
    /// <summary>
    /// Single request object shared by every query path; tab, search and paging handlers change its
    /// fields in place before calling Query.
    /// </summary>
    private InventoryProductRequest RequestData = new InventoryProductRequest();
    private PageData<Dictionary<string, object>> Result { get; set; } = new PageData<Dictionary<string, object>>();

    protected override async Task OnInitializedAsync()
    {
        // The request has to be initialised before the tabs load, and the first query runs outside
        // Invoke, so it still runs when the result stored in IsLoadSuccess is false.
        IsLoadSuccess = await Invoke(() =>
        {
            InitRequestData();
            return LoadTabs();
        });
        await Query();
        await base.OnInitializedAsync();
    }

    private void InitRequestData()
    {
        RequestData.Init();
        RequestData.checkId = ApplyTicket.id;
        // Picks the field that a tab's value filters on: type 4 filters by brand, type 5 by
        // supplier, and any other type by category.
        RequestData.property = ApplyTicket.type switch
        {
            4 => "brandId",
            5 => "supplierId",
            _ => "categoryId",
        };
    }

    /// <summary>
    /// 加载Tabs
    /// </summary>
    /// <returns></returns>
    private async Task LoadTabs()
    {
        // Only the category branch calls a service; the brand and supplier tabs come straight from
        // the ticket. In every branch the default tab is then put first and chosen as current.
        if (ApplyTicket.type == 4)
        {
            await LoadBrandTabs();
        }
        else if (ApplyTicket.type == 5)
        {
            // A null supplier list gives an empty list, so only the default tab remains.
            Tabs = (ApplyTicket.suppliers ?? []).Select(o => new TextValueChildrenVModel<long> { Text = o.name, Value = o.id }).ToList();
        }
        else
        {
            await LoadCategoryTabs();
        }
        Tabs.Insert(0, defTab);
        CurTab = Tabs.FirstOrDefault();
    }
    
    /// <summary>
    /// 加载品牌Tabs
    /// </summary>
    /// <returns></returns>
    private Task LoadBrandTabs()
    {
        // When the ticket has no brands, Tabs is left as it was, so the default tab is the only
        // one added.
        if (!ApplyTicket.brands.IsNullOrEmpty())
        {
            Tabs = ApplyTicket.brands.Select(o => new TextValueChildrenVModel<long>
            {
                Text = o.name,
                Value = o.id
            }).ToList();
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// 加载商品类型Tabs
    /// </summary>
    /// <returns></returns>
    private async Task LoadCategoryTabs()
    {
        var categorys = await BaseDataService.AllCategoryList(new BaseDataRequest());
        var parentIds = new List<long>();
        if (!ApplyTicket.categorys.IsNullOrEmpty())
        {
            // Each category path is split on commas, with empty parts dropped, and its first id is
            // kept as the top-level id. For example, ",12,34," gives 12. Ids that are not positive
            // are dropped and repeats are removed.
            parentIds = ApplyTicket.categorys.Select(x => x.path.Split(',', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault().ToLong())
                                             .Where(o => o > 0L)
                                             .Distinct()
                                             .ToList();
        }
        // With no usable ticket categories, every root category (parentId 0) becomes a tab.
        // Otherwise only the top-level categories named by the ticket paths are used.
        var categoryTop2 = categorys.Where(o => o.parentId == 0L).ToList();
        if (!parentIds.IsNullOrEmpty())
        {
            categoryTop2 = categorys.Where(o => parentIds.Contains(o.id)).ToList();
        }
        Tabs = categoryTop2.Select(o => new TextValueChildrenVModel<long>
        {
            Text = o.name,
            Value = o.id,
            Children = categorys.Where(oo => oo.parentId == o.id).Select(a => new TextValueChildrenVModel<long>()
            {
                Text = a.name,
                Value = a.id
            }).ToList()
        }).ToList();
        foreach (var item in Tabs)
        {
            // A tab with children gets a leading "all" child whose value is the parent's own id,
            // so choosing it queries the whole parent category. Tabs without children get no child
            // list entry.
            if (!item.Children.IsNullOrEmpty())
            {
                item.Children.Insert(0, new TextValueChildrenVModel<long>() { Text = "全部", Value = item.Value });
            }
        }
    }

    protected override async Task OnEsc()
    {
        // Leaves at once when the check ticket is already saved (id above 0) or nothing is
        // selected. Otherwise Close is passed to Invoke along with a prompt warning that leaving
        // clears the selected products.
        if (CheckTicket.id > 0 || SelectedItems.IsNullOrEmpty())
        {
            await Close();
        }
        else
        {
            await Invoke(Close, null, "返回将清除单据已选商品，确定离开？");
        }
    }

    private async Task TabChange(TextValueChildrenVModel<long> tab)
    {
        CurTab = tab;
        // Selects the first child of the new tab, which is the "all" entry for category tabs. The
        // request value is set to the parent id, and paging restarts at page 1.
        CurChildTab = CurTab.Children.FirstOrDefault();
        RequestData.value = CurTab.Value;
        RequestData.pageNumber = 1;
        await Query();
    }

    private async Task TabChildChange(TextValueChildrenVModel<long> tab)
    {
        CurChildTab = tab;
        // The child's value replaces the parent id as the filter value. Paging resets to page 1 so
        // the query does not ask for a page beyond the new result.
        RequestData.value = CurChildTab.Value;
        RequestData.pageNumber = 1;
        await Query();
    }

    /// <summary>
    /// 扫码
    /// </summary>
    /// <returns></returns>
    private async Task ScanValueChanged(string value)
    {
        await Search(value);
        // The keyword is cleared after the query, so later paging or tab changes are no longer
        // filtered by the scanned code.
        RequestData.keyword = string.Empty;
    }

    /// <summary>
    /// 搜索
    /// </summary>
    /// <returns></returns>
    private async Task Search(string value)
    {
        // Resets the request and moves to the default tab, so a keyword searches across every
        // brand, supplier or category, not just the current one.
        InitRequestData();
        CurTab = Tabs.FirstOrDefault();
        RequestData.keyword = value;
        await Query();
        // When exactly one product matches, as is usual for a scanned barcode, its quantity dialog
        // opens straight away.
        if (Result.list.Count == 1)
        {
            var item = Result.list.FirstOrDefault();
            await ShowCheckQuantityDailog(item);
        }
    }

    private async Task Sort()
    {
        RequestData.pageNumber = 1;
        await Query();
    }

    private async Task Paging(int step)
    {
        // Step is added to the current page number. For example, from page 2 a step of 1 asks for
        // page 3 and a step of -1 asks for page 1.
        RequestData.pageNumber += step;
        await Query();
    }

    private async Task Query()
    {
        await InvokeInLoading(async () =>
        {
            var request = RequestData;
            var data = await InventoryCheckService.InventoryGoodsLists(request);
            // Rows from the server do not carry locally entered counts, so the selection state is
            // laid back over the refreshed rows before rendering.
            Result = this.RefreshPageData(Result, data, RequestData);
            RefreshProductSelectInfo();
            StateHasChanged();
        }, loadingMsg: "加载中...");
    }

    /// <summary>
    /// 刷新所有商品的已选状态
    /// </summary>
    private void RefreshProductSelectInfo()
    {
        // Rows whose specId is in SelectedItems take that entry's quantity and batch number. Every
        // other row is reset to quantity 0 and an empty batch, which clears values left over from
        // a removed selection.
        foreach (var item in Result.list)
        {
            var specId = item.GetValueOrDefault("specId").ToLong();
            var selectedItem = SelectedItems.GetValueOrDefault(specId);
            if (selectedItem != null)
            {
                item["checkQuantity"] = selectedItem.GetValueOrDefault("checkQuantity");
                item["batchNo"] = selectedItem.GetValueOrDefault("batchNo");
            }
            else
            {
                item.Remove("checkQuantity");
                item["checkQuantity"] = 0;
                item["batchNo"] = string.Empty;
            }
        }
    }

    private Task InputCheckQuantity(Dictionary<string, object> item, decimal quantity)
    {
        // Keeps the row's current batch number, since the stepper only changes the quantity.
        var batchNo = item.GetValueOrDefault("batchNo").ToStr();
        var data = new InventoryQuantityVModel
        {
            Quantity = quantity,
            BatchNo = batchNo
        };
        return InputCheckQuantity(item, data);
    }

    /// <summary>
    /// Four cases follow. A selected row with a positive quantity updates both the stored entry and
    /// the row. A selected row with a quantity of 0 or less is reset and removed. An unselected row
    /// with a positive quantity is added, storing the row dictionary itself. An unselected row with
    /// 0 or less changes nothing. For example, entering 3 adds the spec, and entering 0 later
    /// removes it again.
    /// </summary>
    private Task InputCheckQuantity(Dictionary<string, object> item, InventoryQuantityVModel data)
    {
        var specId = item.GetValueOrDefault("specId").ToLong();
        var selectedItem = SelectedItems.GetValueOrDefault(specId);
        if (selectedItem != null)
        {
            if (data.Quantity > 0)
            {
                selectedItem["checkQuantity"] = data.Quantity;
                selectedItem["batchNo"] = data.BatchNo;
                item["checkQuantity"] = data.Quantity;
                item["batchNo"] = data.BatchNo;
            }
            else
            {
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
                SelectedItems[specId] = item;
            }
        }
        StateHasChanged();
        return Task.CompletedTask;
    }

    /// <summary>
    /// 查看已盘商品
    /// </summary>
    /// <returns></returns>
    private async Task ShowCheckDetails()
    {
        // The shared SelectedItems dictionary is passed to the cart page. When that page returns,
        // the rows are re-synced so any change made there shows in the list.
        await OverlayCompService.ShowPageAsync<CheckProductListShopCartOverlayPage, bool>(new Dictionary<string, object>()
        {
            ["ApplyTicket"] = ApplyTicket,
            ["CheckTicket"] = CheckTicket,
            ["SelectedItems"] = SelectedItems
        });
        RefreshProductSelectInfo();
    }

    protected override async Task OnEnter()
    {
        // Stays null if the submit call inside InvokeInLoading does not finish with a ticket. In
        // that case no message is shown and the page stays open.
        BaseTicketVModel? ticket = null;
        await InvokeInLoading(async () =>
        {
            // Submits the apply ticket, the check ticket and every selected row as a list.
            ticket = await InventoryCheckService.InventoryCheckSubmit(ApplyTicket, CheckTicket, SelectedItems.Values.ToList());
        }, loadingMsg: "加载中...");
        if (ticket != null)
        {
            // On success, shows the saved ticket number and navigates to the inventory check list.
            await ShowInfo($"存库盘点单保存成功[{ticket.ticketNo}]");
            await NavigateTo("inventory/check/list");
        }
    }

    /// <summary>
    /// 显示商品盘点数量Dailog
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private async Task ShowCheckQuantityDailog(Dictionary<string, object> item)
    {
        // Passes the row's current values to the dialog. The callback routes the dialog's quantity
        // and batch back through InputCheckQuantity for this same row dictionary, so both
        // SelectedItems and the visible row are updated.
        await OverlayCompService.ShowDialogAsync<CheckProductQuantityDialog>(new Dictionary<string, object>
        {
            ["WarehouseId"] = ApplyTicket.warehouseId,
            ["SpecId"] = item.GetValueOrDefault("specId").ToLong(),
            ["ProductName"] = item.GetValueOrDefault("productName").ToStr(),
            ["ProductNo"] = item.GetValueOrDefault("productNo").ToStr(),
            ["BatchStockFlag"] = item.GetValueOrDefault("batchStockFlag").ToInt(),
            ["BatchNo"] = item.GetValueOrDefault("batchNo").ToStr(),
            ["CheckQuantity"] = item.GetValueOrDefault("checkQuantity").ToDecimal(),
            ["CheckQuantityChanged"] = EventCallback.Factory.Create<InventoryQuantityVModel>(this, async (InventoryQuantityVModel data) => await InputCheckQuantity(item, data)),
        }, true);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        // All page content renders inside the overlay page layout component as its child content.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildPageContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// 打开带样式类的元素
    /// </summary>
    private static void OpenScoped(RenderTreeBuilder builder, int sequence, string element, string cssClass)
    {
        // Uses three sequence numbers: the element, its class, and the scope attribute. Callers
        // therefore step by 3; for example, a call at 2 takes 2, 3 and 4, and the next call starts
        // at 5.
        builder.OpenElement(sequence, element);
        builder.AddAttribute(sequence + 1, "class", cssClass);
        builder.AddAttribute(sequence + 2, ScopeId);
    }

    private void BuildPageContent(RenderTreeBuilder builder)
    {
        OpenScoped(builder, 2, "div", "b-pl-page");

        OpenScoped(builder, 5, "div", "b-pl-page__header");
        // The navigation bar's back action goes through OnEsc, so the back button gets the same
        // confirmation as Esc.
        builder.OpenComponent<NavBarComp>(8);
        builder.AddComponentParameter(9, "Title", "盘点商品");
        builder.AddComponentParameter(10, "OnGoBack", new Func<Task>(OnEsc));
        builder.CloseComponent();
        builder.CloseElement();

        OpenScoped(builder, 12, "div", "b-pl-page__content");
        builder.OpenComponent<SearchComp>(15);
        builder.AddComponentParameter(16, "Class", "b-pl-page__search");
        builder.AddComponentParameter(17, "Icon", TextInputIcon.Search);
        builder.AddComponentParameter(18, "ShowScan", true);
        builder.AddComponentParameter(19, "Placeholder", "商品名称、条码、助记码、规格码");
        // Submitting text runs a full search. A scan from the search box goes through
        // ScanValueChanged, which also clears the keyword afterwards.
        builder.AddComponentParameter(20, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
        builder.AddComponentParameter(21, "OnScan", EventCallback.Factory.Create<string>(this, ScanValueChanged));
        builder.CloseComponent();
        BuildSidebar(builder);
        builder.CloseElement();

        BuildFooter(builder);

        builder.CloseElement();

        // Rendered after the page root closes. It gives a second scan entry that follows the same
        // path as the search box scan.
        builder.OpenComponent<FloatingBallComp>(140);
        builder.AddComponentParameter(141, "ScanValueChanged", EventCallback.Factory.Create<string>(this, ScanValueChanged));
        builder.CloseComponent();
    }

    private void BuildSidebar(RenderTreeBuilder builder)
    {
        OpenScoped(builder, 23, "div", "m-sidebar b-pl-page__sidebar");

        OpenScoped(builder, 26, "div", "m-sidebar__nav");
        OpenScoped(builder, 29, "ul", "m-sidebar__nav-list");
        // Each tab reuses sequences 32 to 36 on every loop pass, as repeated content in a render
        // tree does. The active tab is the one whose value equals the current tab's value.
        foreach (var tab in Tabs)
        {
            builder.OpenElement(32, "li");
            builder.AddAttribute(33, "class", "m-sidebar__nav-item " + (tab.Value == CurTab?.Value ? "m-sidebar__nav-item--active" : string.Empty));
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TabChange(tab)));
            builder.AddAttribute(35, ScopeId);
            builder.AddContent(36, tab.Text);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        OpenScoped(builder, 38, "div", "m-sidebar__content");
        // The child-category tag group appears only when the current tab has children, which
        // happens only for category tabs that had subcategories.
        if (CurTab != null && CurTab.Children.Count > 0)
        {
            builder.OpenComponent<TagGroupPartOverlayComp<TextValueChildrenVModel<long>, long>>(41);
            builder.AddComponentParameter(42, "Class", "b-pl-page__category-nav");
            builder.AddComponentParameter(43, "OverlayClass", "m-mud-overlay-content--full");
            builder.AddComponentParameter(44, "Items", CurTab.Children);
            builder.AddComponentParameter(45, "Absolute", true);
            builder.AddComponentParameter(46, "SelectItem", CurChildTab);
            builder.AddComponentParameter(47, "OnSelectedCallback", new Func<TextValueChildrenVModel<long>, Task>(TabChildChange));
            builder.CloseComponent();
        }
        builder.OpenComponent<ListPagingComp<Dictionary<string, object>>>(48);
        builder.AddComponentParameter(49, "Class", "flex-1 overflow-y-auto");
        builder.AddComponentParameter(50, "ListClass", "b-pl-page__product-list");
        builder.AddComponentParameter(51, "ItemClass", "b-product-item");
        builder.AddComponentParameter(52, "PageData", Result);
        builder.AddComponentParameter(53, "OnPaging", new Func<int, Task>(Paging));
        // Clicking a row opens its quantity dialog, and the paging control's step goes to Paging.
        builder.AddComponentParameter(54, "OnChangedItem", new Func<Dictionary<string, object>, Task>(ShowCheckQuantityDailog));
        // Each row is rendered by BuildProductItem with a builder for that row's fragment.
        builder.AddAttribute(55, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder => BuildProductItem(itemBuilder, item)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildProductItem(RenderTreeBuilder builder, Dictionary<string, object> item)
    {
        builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(56);
        builder.AddComponentParameter(57, "Item", item);
        builder.AddAttribute(58, "ChildContent", (RenderFragment)(content => BuildProductItemContent(content, item)));
        builder.CloseComponent();
    }

    private void BuildProductItemContent(RenderTreeBuilder builder, Dictionary<string, object> item)
    {
        OpenScoped(builder, 59, "div", "b-product-item__image");
        builder.OpenComponent<ImgComp>(62);
        builder.AddComponentParameter(63, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
        builder.AddComponentParameter(64, "ImgDefUrl", "/images/empty/product_image_empty.png");
        builder.AddComponentParameter(65, "Alt", item.GetValueOrDefault("productName").ToStr());
        builder.CloseComponent();
        builder.CloseElement();

        OpenScoped(builder, 67, "div", "b-product-item__content");

        OpenScoped(builder, 70, "div", "b-product-item__name");
        builder.AddContent(73, item.GetValueOrDefault("productName"));
        builder.CloseElement();

        OpenScoped(builder, 75, "div", "b-product-item__barcode");
        builder.AddContent(78, item.GetValueOrDefault("productNo"));
        builder.CloseElement();

        OpenScoped(builder, 80, "div", "b-product-item__spec-field");
        builder.AddMarkupContent(83, $"<label {ScopeId}>规格&nbsp;</label> ");
        builder.OpenElement(84, "span");
        builder.AddAttribute(85, ScopeId);
        builder.AddContent(86, item.GetValueOrDefault("specName"));
        builder.CloseElement();
        builder.CloseElement();

        OpenScoped(builder, 88, "div", "d-flex align-center mt-auto");
        builder.OpenComponent<StepperComp>(91);
        builder.AddComponentParameter(92, "Class", "b-product-item__stepper");
        builder.AddComponentParameter(93, "Format", NumberInputFormat.Decimal4);
        // The stepper cannot go below 0 and uses a four-decimal format. Each change goes through
        // InputCheckQuantity with the row's current batch number, so setting it back to 0 removes
        // the spec from the selection.
        builder.AddComponentParameter(94, "Min", (decimal?)0m);
        builder.AddComponentParameter(95, "Value", item.GetValueOrDefault("checkQuantity").ToDecimal());
        builder.AddComponentParameter(96, "OnValueChanged", new Func<decimal, Task>(val => InputCheckQuantity(item, val)));
        builder.CloseComponent();
        OpenScoped(builder, 98, "div", "b-product-item__unit");
        builder.AddContent(101, item.GetValueOrDefault("unitName"));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildFooter(RenderTreeBuilder builder)
    {
        OpenScoped(builder, 103, "div", "b-pl-page__footer");

        OpenScoped(builder, 106, "div", "m-prompt");
        // Clicking this opens the list of counted products, where the shared selection can be
        // viewed.
        builder.AddMarkupContent(109, $"<label class=\"m-prompt__label\" {ScopeId}>查看详情</label> ");
        builder.OpenElement(110, "button");
        builder.AddAttribute(111, "class", "m-prompt__action-btn");
        builder.AddAttribute(112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowCheckDetails));
        builder.AddAttribute(113, ScopeId);
        builder.AddMarkupContent(114, $"<span {ScopeId}>已盘商品</span> <i class=\"iconfont icon-double-arrow-right\" {ScopeId}></i>");
        builder.CloseElement();
        builder.CloseElement();

        OpenScoped(builder, 116, "div", "m-total-bar b-pl-page__total-bar");
        OpenScoped(builder, 119, "div", "m-total-bar__total");
        builder.AddMarkupContent(122, $"<span class=\"m-total-bar__text\" {ScopeId}>已盘件数</span> ");
        OpenScoped(builder, 123, "span", "m-total-bar__count");
        // The first figure is the number of selected specs, and the second is the sum of their
        // check quantities. For example, two specs counted at 3 and 1.5 show 2 and 4.5.
        builder.AddContent(126, SelectedItems.Count);
        builder.CloseElement();
        builder.AddMarkupContent(127, " ");
        builder.AddMarkupContent(128, $"<span class=\"m-total-bar__text\" {ScopeId}>，数量</span> ");
        OpenScoped(builder, 129, "span", "m-total-bar__count");
        builder.AddContent(132, SelectedItems.Values.Sum(o => o.GetValueOrDefault("checkQuantity").ToDecimal()));
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(134, "button");
        builder.AddAttribute(135, "class", "m-total-bar__btn m-total-bar__btn--primary");
        // The finish button submits the check through OnEnter.
        builder.AddAttribute(136, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
        builder.AddAttribute(137, ScopeId);
        builder.AddContent(138, "盘好了");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
