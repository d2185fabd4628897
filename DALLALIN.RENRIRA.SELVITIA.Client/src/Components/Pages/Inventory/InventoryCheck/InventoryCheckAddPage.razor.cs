    /*
     * Renders the form for starting an inventory check. The user picks a check batch, and the page
     * loads that batch's application ticket and shows its warehouse and check range. The user can
     * also enter a remark, and the next-step button opens a product-list popup. The batch id comes
     * either from the optional route segment or from the selector component; both paths store it
     * in CheckId, after which LoadApplyTicket replaces ApplyTicket with the service result.
     * CheckTicket only gathers the remark typed here and is passed to the popup together with
     * ApplyTicket.
     */
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using DALLALIN.RENRIRA.SELVITIA.Business;
    using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
    using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
    using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
    using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
    using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

    namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryCheck;

    /// <summary>
    /// The route segment is optional, so plain /inventory/check/add also maps here and CheckId
    /// keeps its default of 0.
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/inventory/check/add/{checkId:long?}")]
    public class InventoryCheckAddPage : BasePage
    {
        [Inject]
        InventoryApplyService InventoryApplyService { get; set; }

        /// <summary>
        /// Bound from the route segment, where 0 means no batch has been chosen; for
        /// /inventory/check/add/42 CheckId is 42 and the ticket loads during initialization.
        /// </summary>
        [Parameter]
        public long CheckId { get; set; } = 0;

        /// <summary>
        /// Each load replaces this object, and the initial empty instance lets the render read
        /// warehouseName and type before any batch is picked.
        /// </summary>
        InventoryCheckApplyExtendVModel ApplyTicket { get; set; } = new InventoryCheckApplyExtendVModel();

        /// <summary>
        /// Not loaded from the service; its description is filled by the remark input's two-way
        /// binding.
        /// </summary>
        InventoryCheckVModel CheckTicket { get; set; } = new InventoryCheckVModel();

        protected override async Task OnInitializedAsync()
        {
            // Only a positive id triggers a load, so without a route segment the form starts with
            // the empty ticket.
            if (CheckId > 0)
            {
                IsLoadSuccess = await LoadApplyTicket(); // 加载申请单数据
            }
            await base.OnInitializedAsync();
        }

        //盘点批号切换
        private async Task OnChangedItemValue(long checkId)
        {
            // Must be set before loading because LoadApplyTicket reads CheckId as the id to fetch.
            CheckId = checkId;
            IsLoadSuccess = await LoadApplyTicket();
        }

        /// <summary>
        /// 加载盘点申请单
        /// </summary>
        /// <returns></returns>
        private async Task<bool> LoadApplyTicket()
        {
            // Returns the boolean that BasePage's Invoke reports for the wrapped work, and both
            // callers store it in IsLoadSuccess.
            return await Invoke(
                 async () =>
                 {
                     ApplyTicket = await InventoryApplyService.InventoryApplyExtend(CheckId); // 获取申请单信息
                     StateHasChanged(); // 通知组件重新渲染
                 });
        }

        private async Task SelectProduct()
        {
            // A null ticket or an unchosen batch is rejected here, so the empty ticket created at
            // construction does not pass this check.
            if (ApplyTicket == null || CheckId <= 0)
            {
                await ShowError("请选择盘点批号"); // 提示错误信息
                return;
            }

            // The dictionary keys are matched by name to parameters of
            // CheckProductListOverlayPage, so renaming a key or a parameter on either side stops
            // the value from arriving.
            await OverlayCompService.ShowPopupAsync<CheckProductListOverlayPage>(new Dictionary<string, object>()
            {
                { "ApplyTicket", ApplyTicket },
                { "CheckTicket", CheckTicket }
            });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals that the renderer uses to diff trees, so each
            // call site must keep its own constant number in source order.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-oa-page");
            builder.AddAttribute(2, "b-9c2dh4x71l");

            // 页头
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-oa-page__header");
            builder.AddAttribute(5, "b-9c2dh4x71l");
            builder.OpenComponent<NavBarComp>(6);
            builder.AddComponentParameter(7, "Title", "新建库存盘点单");
            builder.AddComponentParameter(8, "BackUrl", "inventory/check/list");
            // After rendering, the NavBarComp instance is stored in RefNavBarComp.
            builder.AddComponentReferenceCapture(9, value => RefNavBarComp = (NavBarComp)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(10, "\n    ");

            // 内容
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "b-oa-page__content");
            builder.AddAttribute(13, "b-9c2dh4x71l");

            // 盘点批号
            builder.OpenComponent<FieldComp>(14);
            builder.AddComponentParameter(15, "Label", "盘点批号");
            builder.AddComponentParameter(16, "Required", true);
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenComponent<FieldSelectInventoryApplyComp>(18);
                childBuilder.AddComponentParameter(19, "Required", true);
                // The selector gets two hooks: OnChangedItemValue sets CheckId and reloads the
                // ticket, while SelectedValueChanged only writes CheckId back for two-way binding.
                childBuilder.AddComponentParameter(20, "OnChangedItemValue", new Func<long, Task>(OnChangedItemValue));
                childBuilder.AddComponentParameter(21, "SelectedValue", CheckId);
                childBuilder.AddComponentParameter(22, "SelectedValueChanged",
                    EventCallback.Factory.Create<long>(this, (Action<long>)(value => CheckId = value)));
                childBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(23, "\n        ");

            // 盘点仓库
            builder.OpenComponent<FieldComp>(24);
            builder.AddComponentParameter(25, "Label", "盘点仓库");
            builder.AddComponentParameter(26, "Required", true);
            builder.AddComponentParameter(27, "ShowArrow", false);
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenElement(29, "div");
                childBuilder.AddAttribute(30, "b-9c2dh4x71l");
                // Shows the loaded ticket's warehouse, which is the empty ticket's value until a
                // batch is picked.
                childBuilder.AddContent(31, ApplyTicket.warehouseName);
                childBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(32, "\n        ");

            // 盘点范围
            builder.OpenComponent<FieldComp>(33);
            builder.AddComponentParameter(34, "Label", "盘点范围");
            builder.AddComponentParameter(35, "Required", true);
            builder.AddComponentParameter(36, "ShowArrow", false);
            builder.AddAttribute(37, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenElement(38, "div");
                childBuilder.AddAttribute(39, "b-9c2dh4x71l");
                // Translates the ticket's type code into display text through BusinessDefData.
                childBuilder.AddContent(40, BusinessDefData.GetInventoryCheckTypeName(ApplyTicket.type));
                childBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(41, "\n        ");

            // 备注
            builder.OpenComponent<FieldComp>(42);
            builder.AddComponentParameter(43, "Label", "备注");
            builder.AddComponentParameter(44, "ShowArrow", false);
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenElement(46, "input");
                childBuilder.AddAttribute(47, "class", "m-field-input");
                childBuilder.AddAttribute(48, "placeholder", "请输入");
                // Forms a two-way binding: FormatValue renders the current description, and on
                // change the binder assigns the new text back to CheckTicket.description.
                // SetUpdatesAttributeName marks value as browser-updated so the renderer's
                // tracking follows user edits.
                childBuilder.AddAttribute(49, "value", BindConverter.FormatValue(CheckTicket.description));
                childBuilder.AddAttribute(50, "onchange",
                    EventCallback.Factory.CreateBinder(this, value => CheckTicket.description = value, CheckTicket.description));
                childBuilder.SetUpdatesAttributeName("value");
                childBuilder.AddAttribute(51, "b-9c2dh4x71l");
                childBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\n    ");

            // 页脚
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "b-oa-page__footer");
            builder.AddAttribute(55, "b-9c2dh4x71l");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "m-action-bar");
            builder.AddAttribute(58, "b-9c2dh4x71l");
            builder.OpenElement(59, "button");
            builder.AddAttribute(60, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // The next-step button runs SelectProduct, which checks the batch before opening the
            // popup.
            builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
            builder.AddAttribute(62, "b-9c2dh4x71l");
            builder.AddMarkupContent(63, "下一步");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Closes the outer page div opened first, because every OpenElement must be paired
            // with a CloseElement.
            builder.CloseElement();
        }
}
