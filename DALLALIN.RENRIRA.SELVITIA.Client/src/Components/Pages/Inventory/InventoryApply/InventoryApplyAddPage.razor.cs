/*
 * Blazor page for requesting an inventory check batch number: the user picks a warehouse, a check
 * scope type, optionally a set of categories, brands or suppliers chosen in overlay pages, and a
 * remark, then confirms. The markup is built by hand in BuildRenderTree, and every element carries
 * the CssScope attribute so scoped styles still apply. Scope picks flow through ShowCheckDetails
 * into SetDetails, which keeps the three selection lists and RequestData.detailList in step and
 * triggers a re-render. Submit sends RequestData through InventoryApplyService and shows the
 * returned ticket number, with _isDoing blocking a second submit while one is running.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;


namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryApply
{
    /// <summary>
    /// 申请盘点批号
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/inventory/apply/add")]
    public class InventoryApplyAddPage : BasePage
    {
        /// <summary>
        /// 样式作用域
        /// </summary>
        private const string CssScope = "b-1clswdw027";

        /// <summary>
        /// 是否加载中
        /// </summary>
        private bool _isDoing = false;

        /// <summary>
        /// 请求数据
        /// </summary>
        private InventoryApplyAddRequest RequestData { get; set; } = new InventoryApplyAddRequest() { detailList = new List<long>() };
        /// <summary>
        /// 分类列表
        /// </summary>
        private List<ProductCategoryVModel> Categorys { get; set; } = new List<ProductCategoryVModel>();
        /// <summary>
        /// 品牌列表
        /// </summary>
        private List<ProductBrandVModel> Brands { get; set; } = new List<ProductBrandVModel>();

        /// <summary>
        /// 供应商列表
        /// </summary>
        private List<SupplierVModel> Suppliers { get; set; } = new List<SupplierVModel>();

        /// <summary>
        /// 盘点单据服务类
        /// </summary>
        [Inject]
        private InventoryApplyService InventoryApplyService { get; set; }

        /// <summary>
        /// Only the base initialisation runs; nothing is fetched up front, so the three selection
        /// lists start empty and no selection block is rendered.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            //初始化
            await base.OnInitializedAsync();

        }

        /// <summary>
        /// 显示范围明细
        /// </summary>
        private async Task ShowCheckDetails()
        {
            // Parameterless overload used by the edit button in BuildSelection: it reuses the
            // already stored RequestData.type, so the overlay for the current scope reopens.
            await ShowCheckDetails(RequestData.type);
        }
        /// <summary>
        /// 显示范围明细
        /// </summary>
        private async Task ShowCheckDetails(int type)
        {
            // Type values 3, 4 and 5 open the category, brand and supplier overlays; any other
            // value falls to the last branch. Example: picking type 4 opens
            // MultiSelectBrandOverlayPage with the current Brands pre-selected.
            if (type == 3)//分类
            {
                // The current Categorys list is passed as SelectedItems so the overlay opens with
                // the earlier choices already ticked.
                var overlayResult = await OverlayCompService.ShowPageAsync<MultiCategoryTreeOverlayPage, List<ProductCategoryVModel>>(new Dictionary<string, object>
                {
                    { "SelectedItems",Categorys }
                });
                // A null result returns early, so the previous selection and detailList stay
                // exactly as they were.
                if (overlayResult == null)
                    return;
                // Only categories is passed, so SetDetails clears Brands and Suppliers at the same
                // time.
                SetDetails(categories: overlayResult);


            }
            else if (type == 4)//品牌
            {
                var overlayResult = await OverlayCompService.ShowPageAsync<MultiSelectBrandOverlayPage, List<ProductBrandVModel>>(new Dictionary<string, object>
                {
                    { "SelectedItems",Brands }
                });
                if (overlayResult == null)
                    return;
                SetDetails(brands: overlayResult);
            }
            else if (type == 5)//供应商
            {
                var overlayResult = await OverlayCompService.ShowPageAsync<MultiSelectSupplierOverlayPage, List<SupplierVModel>>(new Dictionary<string, object>
                {
                    { "SelectedItems",Suppliers }
                });
                if (overlayResult == null)
                    return;
                SetDetails(suppliers: overlayResult);
            }
            else
            {
                // For a type with no detail list, all three lists are cleared, so no selection
                // block is rendered.
                SetDetails();
            }
        }

        /// <summary>
        /// 设置范围数据
        /// </summary>
        private void SetDetails(List<ProductCategoryVModel>? categories = null, List<ProductBrandVModel>? brands = null, List<SupplierVModel>? suppliers = null)
        {
            // A null argument clears its list; a non-null one replaces the list and overwrites
            // detailList with its ids. Callers pass at most one list, so detailList holds the ids
            // of that one alone. Example: brands with ids 7 and 9 give detailList [7, 9] and empty
            // Categorys and Suppliers.
            if (categories == null)
                Categorys.Clear();
            else
            {
                // The field is pointed at the overlay's returned list instead of copying items
                // into the existing list.
                Categorys = categories;
                // Only the ids are sent with the request; the names stay in the list for display.
                RequestData.detailList = categories.Select(o => o.id).ToList();
            }

            if (brands == null)
                Brands.Clear();
            else
            {
                Brands = brands;
                RequestData.detailList = brands.Select(o => o.id).ToList();
            }

            if (suppliers == null)
                Suppliers.Clear();
            else
            {
                Suppliers = suppliers;
                RequestData.detailList = suppliers.Select(o => o.id).ToList();
            }
            // Re-renders so the selection blocks in BuildRenderTree appear or disappear to match
            // the new lists.
            StateHasChanged();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        private async Task Submit()
        {
            //加载中
            if (_isDoing)
                return;
            // The flag is set before the first await, so a second click during the request returns
            // at the guard above.
            _isDoing = true;
            // The service call and the success message run inside InvokeInLoading, with GoBack
            // passed as its second argument.
            await InvokeInLoading(async () =>
            {
                // The ticketNo from the service result is shown to the user in the info message.
                var resultData = await InventoryApplyService.InventoryApplyAdd(RequestData);
                await ShowInfo("盘点批号申请成功[" + resultData.ticketNo + "]");
            }, GoBack);
            // Cleared once InvokeInLoading returns, so the confirm button works again.
            _isDoing = false;
        }

        /// <summary>
        /// 页面布局
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals; Blazor diffs by them, so each must stay unique
            // and stable within this method.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-oa-page");
            // The name-only overload adds the scope attribute without a value, matching the scoped
            // CSS selectors.
            builder.AddAttribute(2, CssScope);

            //头部
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-oa-page__header");
            builder.AddAttribute(5, CssScope);
            builder.OpenComponent<NavBarComp>(6);
            builder.AddComponentParameter(7, "Title", "申请盘点单号");
            builder.AddComponentParameter(8, "BackUrl", "inventory/apply/list");
            // Stores the rendered NavBarComp in RefNavBarComp each time the component is rendered.
            builder.AddComponentReferenceCapture(9, value => RefNavBarComp = (NavBarComp)value);
            builder.CloseComponent();
            builder.CloseElement();

            //内容
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "b-oa-page__content");
            builder.AddAttribute(12, CssScope);

            //盘点仓库
            builder.OpenComponent<FieldComp>(13);
            builder.AddComponentParameter(14, "Label", "盘点仓库");
            builder.AddComponentParameter(15, "Required", true);
            builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(child =>
            {
                child.OpenComponent<FieldSelectWarehouseComp>(0);
                child.AddComponentParameter(1, "Required", true);
                // Selecting a warehouse copies its storeId into the request; warehouseId itself
                // arrives separately through SelectedValueChanged below.
                child.AddComponentParameter(2, "OnChangedItem", (Func<WarehouseVModel, Task>)(item =>
                {
                    RequestData.storeId = item.storeId;
                    return Task.CompletedTask;
                }));
                child.AddComponentParameter(3, "SelectedValue", RequestData.warehouseId);
                child.AddComponentParameter(4, "SelectedValueChanged", EventCallback.Factory.Create<long>(this, (long value) =>
                {
                    RequestData.warehouseId = value;
                }));
                child.CloseComponent();
            }));
            builder.CloseComponent();

            //盘点范围
            builder.OpenComponent<FieldComp>(17);
            builder.AddComponentParameter(18, "Label", "盘点范围");
            builder.AddComponentParameter(19, "Required", true);
            builder.AddComponentParameter(20, "ChildContent", (RenderFragment)(child =>
            {
                child.OpenComponent<FieldSelectTextValueComp<int>>(0);
                child.AddComponentParameter(1, "Required", true);
                child.AddComponentParameter(2, "PopupTitle", "选择盘点范围");
                // Options come from BusinessDefData.InventoryCheckType; the "全部" placeholder shows
                // while nothing is chosen.
                child.AddComponentParameter(3, "Data", BusinessDefData.InventoryCheckType);
                child.AddComponentParameter(4, "Placeholder", "全部");
                // OnChangedItemValue hands the newly picked type straight to
                // ShowCheckDetails(int), so the overlay opens for that value without reading
                // RequestData.type, which is set through SelectedValueChanged.
                child.AddComponentParameter(5, "OnChangedItemValue", (Func<int, Task>)ShowCheckDetails);
                child.AddComponentParameter(6, "SelectedValue", RequestData.type);
                child.AddComponentParameter(7, "SelectedValueChanged", EventCallback.Factory.Create<int>(this, (int value) =>
                {
                    RequestData.type = value;
                }));
                child.CloseComponent();
            }));
            builder.CloseComponent();

            //已选范围
            if (!Categorys.IsNullOrEmpty())
            {
                // Each selection block sits in its own region so BuildSelection can restart its
                // sequence numbers at 0 without clashing with this method's numbers.
                builder.OpenRegion(21);
                BuildSelection(builder, Categorys, o => o.name);
                builder.CloseRegion();
            }
            if (!Brands.IsNullOrEmpty())
            {
                builder.OpenRegion(22);
                BuildSelection(builder, Brands, o => o.name);
                builder.CloseRegion();
            }
            if (!Suppliers.IsNullOrEmpty())
            {
                builder.OpenRegion(23);
                BuildSelection(builder, Suppliers, o => o.name);
                builder.CloseRegion();
            }

            //备注
            builder.OpenComponent<FieldComp>(24);
            builder.AddComponentParameter(25, "Label", "备注");
            builder.AddComponentParameter(26, "ShowArrow", false);
            builder.AddComponentParameter(27, "ChildContent", (RenderFragment)(child =>
            {
                child.OpenElement(0, "input");
                child.AddAttribute(1, "class", "m-field-input");
                child.AddAttribute(2, "placeholder", "请输入");
                // Hand-written equivalent of binding on change: the value is formatted for
                // display, and the binder writes the input text back to description.
                child.AddAttribute(3, "value", BindConverter.FormatValue(RequestData.description));
                child.AddAttribute(4, "onchange", EventCallback.Factory.CreateBinder(this, (string value) =>
                {
                    RequestData.description = value;
                }, RequestData.description));
                // Tells the renderer the browser updates the value attribute, so the next diff
                // compares against what the user typed.
                child.SetUpdatesAttributeName("value");
                child.AddAttribute(5, CssScope);
                child.CloseElement();
            }));
            builder.CloseComponent();

            builder.CloseElement();

            //底部
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "b-oa-page__footer");
            builder.AddAttribute(30, CssScope);
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "m-action-bar");
            builder.AddAttribute(33, CssScope);
            builder.OpenElement(34, "button");
            builder.AddAttribute(35, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // The confirm button calls Submit; repeated clicks are filtered by the _isDoing guard.
            builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)Submit));
            builder.AddAttribute(37, CssScope);
            builder.AddContent(38, "确定");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// 已选范围明细
        /// </summary>
        private void BuildSelection<T>(RenderTreeBuilder builder, List<T> items, Func<T, string> getName)
        {
            // Renders one "已选" block: a header with an edit button and a list of item names, where
            // getName picks the text shown for each item.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "selection");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "selection__header");
            builder.AddAttribute(5, CssScope);
            // Raw markup bypasses AddAttribute, so CssScope is written into the HTML string to
            // keep the scoped styles.
            builder.AddMarkupContent(6, "<div class=\"selection__title\" " + CssScope + ">已选</div>");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "selection__action-btn");
            // Edit reopens the overlay for the current RequestData.type through the parameterless
            // ShowCheckDetails.
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)ShowCheckDetails));
            builder.AddAttribute(10, CssScope);
            builder.AddMarkupContent(11, "<i class=\"iconfont icon-edit\" " + CssScope + "></i>");
            builder.AddMarkupContent(12, "<span " + CssScope + ">编辑</span>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "selection__content");
            builder.AddAttribute(15, CssScope);
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "selection__list");
            builder.AddAttribute(18, CssScope);
            // Every item reuses sequence numbers 19 to 22 without keys, so the diff matches items
            // by position in the list.
            foreach (var item in items)
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "selection__item");
                builder.AddAttribute(21, CssScope);
                builder.AddContent(22, getName(item));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

    }
}
