/*
 * Lets the user browse a paged product list grouped into category tabs and enter quantities, which
 * builds up SelectedItems for the ticket. On initialization, Init seeds RequestData from the
 * ticket and loads the tabs, and then Query fetches the first page. Tab changes, search, sort and
 * paging each change the shared RequestData and call Query again. After every fetch,
 * RefreshProductSelectInfo copies the entered values from SelectedItems onto rows with the same
 * specId, so entries survive paging and filtering. InputQuantity works the other way, adding,
 * updating or removing entries in SelectedItems. ShowProductQuantityPopup returns a completed task
 * here, and overrides supply the popup.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale
{
    public abstract class BaseWholesaleProductListOverlayPage<T> : BaseOverlayComp where T : BaseWholesaleTicketVModel
    {
        #region 组件声明
        /// <summary>
        /// ToggleSortOption does nothing while this reference is null.
        /// </summary>
        protected SortOptionPartOverlayComp? RefSortOptionPartOverlayComp { get; set; }
        #endregion

        #region 注入式声明
        [Inject]
        protected BaseDataService BaseDataService { get; set; } = null!;

        [Inject]
        protected WholesaleOrderService WholesaleOrderService { get; set; } = null!;
        #endregion

        #region 参数
        [Parameter]
        public List<WholesaleTicketProductVModel> SelectedItems { get; set; } = new();

        [Parameter, EditorRequired]
        public T Ticket { get; set; } = null!;

        [Parameter, EditorRequired]
        public WholesaleSettingVModel Setting { get; set; } = null!;
        #endregion

        #region 内部变量
        /// <summary>
        /// This single request object is shared by every query, so category, keyword and page
        /// number carry over until a handler changes them.
        /// </summary>
        protected WholesaleProductListRequest RequestData = new();
        protected PageData<WholesaleTicketProductVModel> Result { get; set; } = new();
        protected List<TextValueChildrenVModel<long>> Tabs { get; set; } = new();
        protected TextValueChildrenVModel<long>? CurTab { get; set; }
        protected TextValueChildrenVModel<long>? CurChildTab { get; set; }
        #endregion

        #region 初始化加载数据
        protected override async Task OnInitializedAsync()
        {
            // The outcome of Init is recorded in IsLoadSuccess, but Query runs whether or not Init
            // succeeded.
            IsLoadSuccess = await Invoke(Init);
            await Query();
            await base.OnInitializedAsync();
        }
        #endregion


        #region 内部变量
        /// <summary>
        /// This one static instance, with Value 0, is put at the front of Tabs on each load and is
        /// shared by every page instance.
        /// </summary>
        private static readonly TextValueChildrenVModel<long> defTab = new() { Text = "全部商品", Value = 0 };
        #endregion

        #region 页面事件处理

        protected virtual async Task Init()
        {
            InitRequestData();
            await LoadTabs();
        }

        protected void InitRequestData()
        {
            // Search also calls this method, so every search starts from RequestData.Init() plus
            // the ticket's store, customer and warehouse, and whatever Init() resets is dropped.
            RequestData.Init();
            RequestData.storeId = Ticket.storeId;
            RequestData.customerId = Ticket.customerId;
            RequestData.warehouseId = Ticket.warehouseId;
        }

        protected async Task LoadTabs()
        {
            // LoadCategoryTabs replaces Tabs entirely, so the default tab has to be inserted
            // afterwards or it would be lost.
            await LoadCategoryTabs();

            Tabs.Insert(0, defTab);

            CurTab = Tabs.FirstOrDefault();
        }

        private async Task LoadCategoryTabs()
        {
            var categorys = await BaseDataService.AllCategoryList(new());
            // Categories with parentId 0 become the top-level tabs, and each tab's children are
            // the categories whose parentId equals that tab's id. Only these two levels are used.
            var parentCategorys = categorys.Where(o => o.parentId == 0).ToList();
            Tabs = parentCategorys.Select(o =>
            {
                return new TextValueChildrenVModel<long>()
                {
                    Text = o.name,
                    Value = o.id,
                    Children = categorys.Where(oo => oo.parentId == o.id).Select(a => new TextValueChildrenVModel<long>() { Text = a.name, Value = a.id }).ToList(),
                };
            }).ToList();
            foreach (var item in Tabs)
            {
                if (!item.Children.IsNullOrEmpty())
                {
                    //分类列表插入“全部”分类
                    item.Children.Insert(0, new TextValueChildrenVModel<long>() { Text = "全部", Value = item.Value });
                }
            }
        }

        protected override async Task OnEsc()
        {
            //单据编号大于0或者没有输入商品时返回
            if (Ticket.id > 0 || SelectedItems.IsNullOrEmpty())
            {
                await Close();
                return;
            }

            // Leaving a new ticket that has selected products needs confirmation, because those
            // selections would be lost.
            await Invoke(Close, confirmMsg: $"返回将清除单据已选商品，确定离开？");
        }

        protected async Task ToggleSortOption()
        {
            if (RefSortOptionPartOverlayComp != null)
                await RefSortOptionPartOverlayComp.Toggle();
        }

        protected async Task TabChange(TextValueChildrenVModel<long> tab)
        {
            CurTab = tab;
            // The first child, or null when the tab has no children, is highlighted, but the query
            // still filters by the parent tab's Value.
            CurChildTab = tab.Children.FirstOrDefault();
            RequestData.categoryId = CurTab.Value;
            // Paging restarts at page 1 because the new category has a different result set.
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
            //扫码搜索之后清除当前输入的值，避免影响后续的搜索
            RequestData.keyword = string.Empty;
        }

        protected async Task Search(string value)
        {
            InitRequestData();
            CurTab = Tabs.FirstOrDefault();
            RequestData.keyword = value;
            await Query();
            // Exactly one result after a search is treated as a barcode match.
            if (Result.list.Count == 1)
            {
                //如果过滤后只剩下一项符合结果，则表示匹配到了条码，直接弹出输入数量框
                var item = Result.list.FirstOrDefault()!;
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
            // step can be negative to go back a page, and no bounds are checked here.
            RequestData.pageNumber += step;
            await Query();
        }

        protected async Task Query()
        {
            await InvokeInLoading(async () =>
            {
                var data = await WholesaleOrderService.WholesaleProductList(RequestData);
                data.list.ForEach(o =>
                {
                    o.InitValidDateRange();
                    o.InitData();
                });
                // Result is replaced by whatever RefreshPageData builds from the previous result,
                // the new data and the request.
                Result = this.RefreshPageData(Result, data, RequestData);

                //刷新输入框中已录入的数据
                RefreshProductSelectInfo();

                StateHasChanged();
            }, null, "", "", DialogType.CommonConfirm, null, true, true, "加载中...");
        }

        protected void CheckSubmitData()
        {
            //商品数据检测
            ThrowMsgExIF(SelectedItems.IsNullOrEmpty(), "请选择商品");

            // This is the same zero-price and empty-selection check used by the confirm overlay.
            if (Setting.banSaveWhenZeroPriceExists == "1")
            {
                var zeroPriceObjs = SelectedItems.Where(o => o.price <= 0m).ToList();
                if (!zeroPriceObjs.IsNullOrEmpty())
                {
                    var productName = zeroPriceObjs.FirstOrDefault()!.productName;
                    if (zeroPriceObjs.Count > 1)
                    {
                        productName += "等";
                    }

                    ThrowMsgEx($"商品[{productName}]价格不能为0");
                }
            }
        }

        /// <summary>
        /// 让查询出来的商品填写信息与已经添加到Items的数据保持一致
        /// </summary>
        protected virtual void RefreshProductSelectInfo()
        {
            foreach (var item in Result.list)
            {
                // Rows are matched to selected entries by specId, taking the first match.
                var curItem = SelectedItems.FirstOrDefault(o => o.specId == item.specId);
                if (curItem != null)
                {
                    //已录入，使用输入过的数量
                    item.SetData(curItem);
                }
                else
                {
                    //其它所有字段重置
                    item.ResumeInitData();
                }
            }
        }
        /// <summary>
        /// 直接输入数量事件
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected virtual Task<bool> InputQuantity(WholesaleTicketProductVModel item)
        {
            // A null result means this spec has not been entered yet.
            var curItem = SelectedItems.FirstOrDefault(o => o.specId == item.specId);
            if (curItem != null)
            {
                //已录入，更新已输入的数量
                if (item.HaveQuantity)
                {
                    //数量有录入
                    curItem.SetData(item);
                }
                else
                {
                    //数量未录入，则表示删除当前录入的数据
                    item.ResumeInitData();
                    // The visible row is reset before its selected entry is removed, so the list
                    // and the selection stay in agreement.
                    SelectedItems.Remove(curItem);
                }
            }
            else if (item.HaveQuantity)
            {
                //未录入，且录入有数量，则更新已录入的数据
                SelectedItems.Add(item);
            }
            else
            {
                //未录入，且录入未有数量，则清楚界面输入的数据
                item.ResumeInitData();
            }
            StateHasChanged();
            // The result is always true, and overrides may report failure instead.
            return Task.FromResult(true);
        }

        /// <summary>
        /// 修改数量弹窗
        /// </summary>
        /// <param name="item"></param>
        protected virtual Task ShowProductQuantityPopup(WholesaleTicketProductVModel item)
        {
            return Task.CompletedTask;
        }
        #endregion
    }
}
