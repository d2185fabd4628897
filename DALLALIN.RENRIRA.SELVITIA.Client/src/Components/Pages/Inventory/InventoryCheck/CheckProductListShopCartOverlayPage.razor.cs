/*
 * Shows the products already picked for an inventory check in an overlay page, where the user can
 * search them, edit counted quantities, delete rows, clear everything and submit the check.
 * SelectedItems comes from the parent and is changed in place. SelectedItemsForShow is the list
 * actually rendered, and it is either all of SelectedItems' values or a filtered subset of the
 * same row dictionaries. Quantity edits from the inline stepper and from the quantity dialog both
 * end in InputCheckQuantity(item, InventoryQuantityVModel), where a quantity of zero or less turns
 * into a delete prompt. Submitting sends every selected row to InventoryCheckService and then
 * navigates to the check list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Product;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Product;
namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryCheck;

public class CheckProductListShopCartOverlayPage : BaseOverlayComp
{
    [Inject] 
    private InventoryCheckService InventoryCheckService { get; set; } = null!;
    [Inject] 
    private ProductService ProductService { get; set; } = null!;
    [Parameter][EditorRequired]
    public InventoryCheckApplyExtendVModel ApplyTicket { get; set; } = null!;
    [Parameter][EditorRequired]
    public InventoryCheckVModel CheckTicket { get; set; } = null!;
    [Parameter][EditorRequired]
    public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = null!;
    /// <summary>
    /// Holds references to the same row dictionaries as SelectedItems.Values, so removing a row
    /// must touch both collections.
    /// </summary>
    private List<Dictionary<string, object>> SelectedItemsForShow { get; set; } = new List<Dictionary<string, object>>();
    // 商品设置
    ProductSettingVModel ProductSetting { get; set; } = new ProductSettingVModel();

    protected override async Task OnInitializedAsync()
    {
        // Filling the display list first means every selected row is visible even before the
        // product setting finishes loading.
        SelectedItemsForShow.AddRange(SelectedItems.Values);
        
        // IsLoadSuccess takes whatever the loading wrapper returns for the product-setting call.
        IsLoadSuccess = await InvokeInLoading(async () =>
        {
            // 商品设置
            ProductSetting = await ProductService.ProductSetting();
        });
        
        await base.OnInitializedAsync();
    }

    private async Task Clear()
    {
        // Invoke gets a warning-type prompt asking whether to clear all products, and the action
        // empties both the source dictionary and the displayed list.
        await Invoke(() =>
        {
            SelectedItems.Clear();
            SelectedItemsForShow.Clear();
            StateHasChanged();
            return Task.CompletedTask;
        }, null, "是否确认清空全部商品？", "", DialogType.Warn);
    }
    
    /// <summary>
    /// An empty keyword restores the full list in place, while a non-empty one builds a new list of
    /// rows whose productNo, subNo or productName contains it (case-sensitive substring), e.g. "A1"
    /// matches productNo "XA12".
    /// </summary>
    private Task Search(string keyword)
    {
        if (keyword.IsNullOrEmpty())
        {
            SelectedItemsForShow.Clear();
            SelectedItemsForShow.AddRange(SelectedItems.Values);
        }
        else
        {
            SelectedItemsForShow = SelectedItems.Values.Where(o => o.GetValueOrDefault("productNo").ToStr().Contains(keyword)
                                                                   || o.GetValueOrDefault("subNo").ToStr().Contains(keyword)
                                                                   || o.GetValueOrDefault("productName").ToStr().Contains(keyword))
                                                .ToList();
        }
        StateHasChanged();
        return Task.CompletedTask;
    }
    
    private async Task DeleteItem(Dictionary<string, object> item)
    {
        // The indexer needs the row to have a "specId" key, and the lookup in SelectedItems skips
        // rows that are no longer selected.
        var specId = item["specId"].ToLong();
        var cur = SelectedItems.GetValueOrDefault(specId);
        if (cur is not null)
        {
            await Invoke(() =>
            {
                SelectedItemsForShow.Remove(cur);
                SelectedItems.Remove(specId);
                StateHasChanged();
                return Task.CompletedTask;
            }, null, item.GetValueOrDefault("productName").ToStr() ?? "", "是否确认删除？", DialogType.Warn);    
        }
    }
    
    /// <summary>
    /// Stepper path: it wraps the number together with the row's current batch number so the batch
    /// is kept, then uses the shared overload.
    /// </summary>
    private Task InputCheckQuantity(Dictionary<string, object> item, decimal quantity)
    {
        var batchNo = item.GetValueOrDefault("batchNo").ToStr();
        var data = new InventoryQuantityVModel()
        {
            Quantity = quantity,
            BatchNo = batchNo,
        };
        return InputCheckQuantity(item, data);
    }

    /// <summary>
    /// Both cur and the rendered item get the new quantity and batch. A value of 0 or less (the
    /// stepper's minimum is 0) instead prompts to delete, resets the row fields and removes it from
    /// both collections. For example, stepping from 1 to 0 raises the delete prompt.
    /// </summary>
    private async Task InputCheckQuantity(Dictionary<string, object> item, InventoryQuantityVModel data)
    {
        var specId = item["specId"].ToLong();
        var cur = SelectedItems.GetValueOrDefault(specId);
        if (cur is not null)
        {
            if (data.Quantity > 0)
            {
                cur["checkQuantity"] = data.Quantity;
                cur["batchNo"] = data.BatchNo;
                item["checkQuantity"] = data.Quantity;
                item["batchNo"] = data.BatchNo;
            }
            else
            {
                await Invoke(() =>
                {
                    item["checkQuantity"] = 0;
                    item["batchNo"] = string.Empty;
                    SelectedItemsForShow.Remove(cur);
                    SelectedItems.Remove(specId);
                    return Task.CompletedTask;
                }, null, item.GetValueOrDefault("productName").ToStr() ?? "", "是否确认删除？", DialogType.Warn); 
            }
        }
        // Runs after either branch, because the delete action itself does not request a re-render.
        StateHasChanged();
    }

    protected override async Task OnEnter()
    {
        // Stays null unless the submit call assigns it, so the success message and navigation only
        // happen when a ticket comes back.
        BaseTicketVModel ticket = default!;
        await InvokeInLoading(async () =>
        {
            // Sends all selected rows, not just the ones the current search shows.
            ticket = await InventoryCheckService.InventoryCheckSubmit(ApplyTicket, CheckTicket, SelectedItems.Values.ToList());
        });
        if (ticket is not null)
        {
            await ShowInfo($"存库盘点单保存成功[{ticket.ticketNo}]");
            await NavigateTo("inventory/check/list");
        }
    }
    
    /// <summary>
    /// Fills the dialog with the row's current values, and its callback sends the returned quantity
    /// and batch number through InputCheckQuantity, so a zero result also asks for deletion.
    /// </summary>
    private async Task ShowCheckQuantityDailog(Dictionary<string, object> item)
    {
        await OverlayCompService.ShowDialogAsync<CheckProductQuantityDialog>(new Dictionary<string, object>
        {
            ["WarehouseId"] = ApplyTicket.warehouseId,
            ["SpecId"] = item.GetValueOrDefault("specId").ToLong(),
            ["ProductName"] = item.GetValueOrDefault("productName").ToStr(),
            ["ProductNo"] = item.GetValueOrDefault("productNo").ToStr(),
            ["BatchStockFlag"] = item.GetValueOrDefault("batchStockFlag").ToInt(),
            ["BatchNo"] = item.GetValueOrDefault("batchNo").ToStr(),
            ["CheckQuantity"] = item.GetValueOrDefault("checkQuantity").ToDecimal(),
            ["CheckQuantityChanged"] = EventCallback.Factory.Create<InventoryQuantityVModel>(this, async data =>
            {
                await InputCheckQuantity(item, data);
            }),
        });
    }

    /// <summary>
    /// Sequence numbers are fixed per source position, which Blazor's diffing depends on, and the
    /// optional batch block keeps its own numbers 54–58 whether or not it renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(page =>
        {
            page.OpenElement(2, "div");
            page.AddAttribute(3, "class", "b-ps-page");

            page.OpenElement(4, "div");
            page.AddAttribute(5, "class", "b-ps-page__header");
            page.OpenComponent<NavBarComp>(6);
            page.AddComponentParameter(7, "Title", "已盘商品");
            page.AddComponentParameter(8, "OnGoBack", new Func<Task>(async () => { await Close(); }));
            page.AddAttribute(9, "NavBarRight", (RenderFragment)(navBar =>
            {
                navBar.OpenElement(10, "button");
                navBar.AddAttribute(11, "class", "b-ps-page__clear-btn");
                navBar.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => { await Clear(); }));
                navBar.AddContent(13, "清空");
                navBar.CloseElement();
            }));
            page.CloseComponent();
            page.CloseElement();

            page.OpenElement(14, "div");
            page.AddAttribute(15, "class", "b-ps-page__content");
            page.OpenComponent<SearchComp>(16);
            page.AddComponentParameter(17, "Icon", TextInputIcon.Search);
            page.AddComponentParameter(18, "Placeholder", "请输入商品名称、条码、助记码");
            page.AddComponentParameter(19, "ShowScan", true);
            page.AddComponentParameter(20, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
            page.CloseComponent();

            page.OpenComponent<ListComp<Dictionary<string, object>>>(21);
            page.AddComponentParameter(22, "Data", SelectedItemsForShow);
            page.AddComponentParameter(23, "Class", "b-ps-page__product-list");
            page.AddComponentParameter(24, "ItemClass", "b-product-item b-product-item--inventory-shopcart");
            // Tapping a row opens the quantity dialog for it.
            page.AddComponentParameter(25, "OnChangedItem", new Func<Dictionary<string, object>, Task>(async item => { await ShowCheckQuantityDailog(item); }));
            page.AddAttribute(26, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => listItem =>
            {
                listItem.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(27);
                listItem.AddComponentParameter(28, "Item", item);
                listItem.AddAttribute(29, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenElement(30, "div");
                    row.AddAttribute(31, "class", "b-product-item__image");
                    row.OpenComponent<ImgComp>(32);
                    row.AddComponentParameter(33, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
                    row.AddComponentParameter(34, "ImgDefUrl", "/images/empty/product_image_empty.png");
                    row.AddComponentParameter(35, "Alt", item.GetValueOrDefault("productName").ToStr());
                    row.CloseComponent();
                    row.CloseElement();

                    row.OpenElement(36, "div");
                    row.AddAttribute(37, "class", "b-product-item__content");

                    row.OpenElement(38, "div");
                    row.AddAttribute(39, "class", "b-product-item__remove-btn");
                    row.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => { await DeleteItem(item); }));
                    // Keeps the remove-button click from bubbling up to the enclosing elements.
                    row.AddEventStopPropagationAttribute(41, "onclick", true);
                    row.AddMarkupContent(42, "<i class=\"iconfont icon-remove-solid\"></i>");
                    row.CloseElement();

                    row.OpenElement(43, "div");
                    row.AddAttribute(44, "class", "b-product-item__name");
                    row.AddContent(45, item.GetValueOrDefault("productName"));
                    row.CloseElement();

                    row.OpenElement(46, "div");
                    row.AddAttribute(47, "class", "b-product-item__barcode");
                    row.AddContent(48, item.GetValueOrDefault("productNo"));
                    row.CloseElement();

                    row.OpenElement(49, "div");
                    row.AddAttribute(50, "class", "b-product-item__spec-field");
                    row.AddMarkupContent(51, "<label>规格&nbsp;</label>");
                    row.OpenElement(52, "span");
                    row.AddContent(53, item.GetValueOrDefault("specName"));
                    row.CloseElement();
                    row.CloseElement();

                    // The batch-number line is shown only for rows whose batchStockFlag is 1.
                    if (item.GetValueOrDefault("batchStockFlag").ToInt() == 1)
                    {
                        row.OpenElement(54, "div");
                        row.AddAttribute(55, "class", "b-product-item__batch-no-field");
                        row.AddMarkupContent(56, "<label>批号&nbsp;</label>");
                        row.OpenElement(57, "span");
                        row.AddContent(58, item.GetValueOrDefault("batchNo"));
                        row.CloseElement();
                        row.CloseElement();
                    }

                    row.OpenElement(59, "div");
                    row.AddAttribute(60, "class", "d-flex align-center mt-auto");
                    row.OpenComponent<StepperComp>(61);
                    row.AddComponentParameter(62, "Class", "b-product-item__stepper");
                    row.AddComponentParameter(63, "Format", NumberInputFormat.Decimal4);
                    row.AddComponentParameter(64, "Min", (decimal?)0);
                    row.AddComponentParameter(65, "Value", item.GetValueOrDefault("checkQuantity").ToDecimal());
                    row.AddComponentParameter(66, "OnValueChanged", new Func<decimal, Task>(async val => { await InputCheckQuantity(item, val); }));
                    row.CloseComponent();
                    row.OpenElement(67, "div");
                    row.AddAttribute(68, "class", "b-product-item__unit");
                    row.AddContent(69, item.GetValueOrDefault("unitName"));
                    row.CloseElement();
                    row.CloseElement();

                    row.CloseElement();
                }));
                listItem.CloseComponent();
            }));
            page.CloseComponent();
            page.CloseElement();

            page.OpenElement(70, "div");
            page.AddAttribute(71, "class", "b-ps-page__footer");
            page.OpenElement(72, "div");
            page.AddAttribute(73, "class", "m-total-bar");
            page.OpenElement(74, "div");
            page.AddAttribute(75, "class", "m-total-bar__total");
            page.AddMarkupContent(76, "<span class=\"m-total-bar__text\">合计数量</span>");
            page.OpenElement(77, "span");
            page.AddAttribute(78, "class", "m-total-bar__count");
            // The total adds up checkQuantity over all selected rows, whatever the search filter,
            // e.g. 2 and 1.5 give 3.5.
            page.AddContent(79, SelectedItems.Values.Sum(o => o.GetValueOrDefault("checkQuantity").ToDecimal()));
            page.CloseElement();
            page.CloseElement();
            page.OpenElement(80, "button");
            page.AddAttribute(81, "class", "m-total-bar__btn m-total-bar__btn--primary");
            page.AddAttribute(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            page.AddContent(83, "盘好了");
            page.CloseElement();
            page.CloseElement();
            page.CloseElement();

            page.CloseElement();
        }));
        builder.CloseComponent();
    }
}
