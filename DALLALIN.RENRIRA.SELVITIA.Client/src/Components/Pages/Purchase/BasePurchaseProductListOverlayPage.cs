/*
 * Lets a user pick products for a purchase ticket from a paged goods list. On init it seeds the
 * request with the ticket's store, supplier and warehouse, builds category tabs headed by an "all
 * goods" tab, then loads the first page. The tab, sort, paging and search handlers all change the
 * shared RequestData and then call Query. Query fills Result and calls the
 * RefreshProductSelectInfo hook. Subclasses fill in that hook and ShowProductQuantityPopup, which
 * do nothing here.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Extends;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase
{
    public class BasePurchaseProductListOverlayPage<T> : BaseOverlayComp
        where T : BasePurchaseTicketVModel
    {
        protected SortOptionPartOverlayComp RefSortOptionPartOverlayComp { get; set; }

        [Inject] protected BaseDataService BaseDataService { get; set; }

        [Inject] protected PurchaseOrderService PurchaseOrderService { get; set; }

        /// <summary>
        /// 商品已选项（k：productId，v：Dictionary<string, object>（转化为当前业务页面对应的已选子项vm））
        /// </summary>
        [Parameter] public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = new();

        /// <summary>
        /// Shared query state: every handler changes it before calling Query, so page, category and
        /// keyword carry over between calls until something resets them.
        /// </summary>
        protected PurchaseGoodsListRequest RequestData = new();

        protected PageData<Dictionary<string, object>> Result { get; set; } = new();

        [Parameter][EditorRequired] public T Ticket { get; set; }

        [Parameter][EditorRequired] public PurchaseSettingVModel Setting { get; set; }

        protected List<TextValueChildrenVModel<long>> Tabs { get; set; } = new();

        protected TextValueChildrenVModel<long> CurTab { get; set; }

        protected TextValueChildrenVModel<long> CurChildTab { get; set; }

        /// <summary>
        /// Static, so every page inserts this same instance at the front of its Tabs. It has no
        /// Children list.
        /// </summary>
        private static readonly TextValueChildrenVModel<long> defTab = new()
            { Text = "全部商品", Value = 0 };

        protected override async Task OnInitializedAsync()
        {
            // Init runs first so RequestData holds the ticket ids and Tabs exist before the first
            // Query.
            IsLoadSuccess = await Invoke(Init);
            await Query();
            await base.OnInitializedAsync();
        }

        protected virtual async Task Init()
        {
            InitRequestData();
            await LoadTabs();
        }

        protected void InitRequestData()
        {
            // Reset first, then reapply the ticket ids so they survive the reset; Search relies on
            // this to drop the old category and keyword.
            RequestData.Init();
            RequestData.storeId = Ticket.storeId;
            RequestData.supplierId = Ticket.supplierId;
            RequestData.warehouseId = Ticket.warehouseId;
        }

        protected async Task LoadTabs()
        {
            await LoadCategoryTabs();
            // Inserted after LoadCategoryTabs because that method replaces Tabs with a new list,
            // which would discard an earlier insert.
            Tabs.Insert(0, defTab);
            CurTab = Tabs.FirstOrDefault();
        }

        /// <summary>
        /// 从API获取所有分类数据并填充到分类栏
        /// </summary>
        private async Task LoadCategoryTabs()
        {
            var categorys = await BaseDataService.AllCategoryList(new());
            // Only categories with parentId 0 become tabs, and only their direct children become
            // sub-tabs; deeper levels are not shown.
            var firstLevels = categorys.Where(o => o.parentId == 0).ToList();
            Tabs = firstLevels.Select(o =>
            {
                var textChild = new TextValueChildrenVModel<long>()
                {
                    Text = o.name,
                    Value = o.id,
                    Children = categorys.Where(oo => oo.parentId == o.id).Select(a => new TextValueChildrenVModel<long>()
                    {
                        Text = a.name,
                        Value = a.id
                    }).ToList()
                };
                return textChild;
            }).ToList();
            foreach (var tab in Tabs)
            {
                if (!tab.Children.IsNullOrEmpty())
                {
                    // The "全部" (all) sub-tab carries the parent's id, so choosing it queries the
                    // whole first-level category. Tabs with no children get no such entry.
                    tab.Children.Insert(0, new()
                    {
                        Text = "全部",
                        Value = tab.Value
                    });
                }
            }
        }

        protected override async Task OnEsc()
        {
            // A saved ticket (id > 0) or an empty selection closes at once; otherwise the user
            // must confirm, because leaving clears the chosen goods.
            if (Ticket.id > 0 || SelectedItems.IsNullOrEmpty())
            {
                await Close();
            }
            else
            {
                await Invoke(Close, null, "返回将清除单据已选商品，确定离开？");
            }
        }

        protected async Task ToggleSortOption()
        {
            if (RefSortOptionPartOverlayComp != null)
            {
                await RefSortOptionPartOverlayComp.Toggle();
            }
        }

        protected async Task TabChange(TextValueChildrenVModel<long> tab)
        {
            CurTab = tab;
            // Defaults to the first sub-tab, the "all" entry when children exist, so categoryId
            // ends up as the parent id either way.
            CurChildTab = tab.Children.FirstOrDefault();
            RequestData.categoryId = CurTab.Value;
            // Filter changes restart at page 1 so an old page number cannot point past the new
            // result set.
            RequestData.pageNumber = 1;
            await Query();
        }

        protected async Task TabChildChange(TextValueChildrenVModel<long> tab)
        {
            CurChildTab = tab;
            RequestData.categoryId = CurChildTab.Value;
            RequestData.pageNumber = 1;
            await Query();
        }

        protected async Task ScanValueChanged(string value)
        {
            await Search(value);
            // The keyword is cleared only after the query, so the shown results still match the
            // scan but later paging or tab queries run without it.
            RequestData.keyword = string.Empty;
        }

        protected async Task Search(string value)
        {
            // A search drops any category filter and returns to the first tab. If exactly one row
            // comes back, for example one product for a scanned code, its quantity popup opens at
            // once.
            InitRequestData();
            CurTab = Tabs.FirstOrDefault();
            RequestData.keyword = value;
            await Query();
            if (Result.list.Count == 1)
            {
                var item = Result.list.FirstOrDefault();
                await ShowProductQuantityPopup(item);
            }
        }

        protected async Task Sort()
        {
            RequestData.pageNumber = 1;
            await Query();
        }

        protected async Task Paging(int step)
        {
            // Step is relative: from page 3, a step of -1 requests page 2.
            RequestData.pageNumber = RequestData.pageNumber + step;
            await Query();
        }

        protected async Task Query()
        {
            await InvokeInLoading(async () =>
            {
                var res = await PurchaseOrderService.PurchaseGoodsList(RequestData);
                Result = RefreshPageData(Result, res, RequestData);
                // Runs after Result is replaced so subclasses can match the new rows against
                // SelectedItems.
                RefreshProductSelectInfo();
                StateHasChanged();
            });
        }

        protected decimal GetPurPrice(Dictionary<string, object> item)
        {
            // When a row has a "price" key, that value wins even if it is empty; only rows without
            // the key fall back to "newPurPrice".
            return item.ContainsKey("price")
                   ? item.GetValueOrDefault("price").ToDecimal()
                   : item.GetValueOrDefault("newPurPrice").ToDecimal();
        }

        protected DateTime GetProductionDate(Dictionary<string, object> item)
        {
            var now = DateTime.Today;
            // A missing or unparseable date becomes Consts.NullDate, and any date at or before it
            // is replaced with today.
            var date = item.GetValueOrDefault("productionDate").ToDateTime(Consts.NullDate);
            if (date <= Consts.NullDate)
            {
                date = now;
            }

            return date;
        }

        /// <summary>
        /// 刷新已选小计项
        /// </summary>
        protected virtual void RefreshProductSelectInfo()
        {
        }

        protected virtual Task ShowProductQuantityPopup(Dictionary<string, object> item)
        {
            return Task.CompletedTask;
        }
    }
}
