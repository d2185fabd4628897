/*
 * Shows the items chosen for a quick stock count as an overlay page where the user searches, edits
 * counted quantities, removes items and submits. The parent's SelectedItems dictionary, keyed by
 * spec id, is the master set. SelectedItemsForShow holds the rows currently listed and is rebuilt
 * from the master set by the search. Edits and deletes are applied to the master set and to the
 * shown list, so the footer total and the submitted details always come from the master set.
 * OnEnter turns that set into submit details, saves the ticket, then offers an audit step before
 * navigating back to the quick inventory list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Product;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Product;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryQuick;

public class QuickCheckProductListShopCartOverlayPage : BaseOverlayComp
{
    /// <summary>
    /// Scope attribute added to every rendered element so the component's scoped CSS matches; the
    /// literal markup strings below embed the same attribute text by hand.
    /// </summary>
    private const string CssScope = "b-f45dwh6q6t";

    [Inject]
    private QuickInventoryService QuickInventoryService { get; set; }

    [Inject]
    private ProductService ProductService { get; set; }

    [Parameter]
    [EditorRequired]
    public QuickInventorySubmitRequest SubmitData { get; set; }

    /// <summary>
    /// Keyed by spec id; each value is a loosely typed row read through string keys such as specId,
    /// checkQuantity and batchNo. It is a reference type shared with the parent, so clears and
    /// removals here are seen by the caller too.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; }

    /// <summary>
    /// Rows currently listed; it starts as every value of SelectedItems and the search narrows it,
    /// but it never holds a row that is absent from SelectedItems.
    /// </summary>
    private List<Dictionary<string, object>> SelectedItemsForShow { get; set; } = new List<Dictionary<string, object>>();

    private ProductSettingVModel ProductSetting { get; set; } = new ProductSettingVModel();



    protected override async Task OnInitializedAsync()
    {
        // Fill the shown list before loading settings so the rows are ready even while the loading
        // call is pending.
        SelectedItemsForShow.AddRange(SelectedItems.Values);
        // IsLoadSuccess records whether the product settings load finished without failure.
        IsLoadSuccess = await InvokeInLoading(async () =>
        {
            ProductSetting = await ProductService.ProductSetting();
        });

        await base.OnInitializedAsync();
    }

    private async Task Clear()
    {
        // The body runs only through Invoke with a warning dialog, so both collections are emptied
        // together after the user confirms.
        await Invoke(() =>
        {
            SelectedItems.Clear();
            SelectedItemsForShow.Clear();
            StateHasChanged();
            return Task.CompletedTask;
        }, null, "是否确认清空全部商品？", "", DialogType.Warn);
    }

    private Task Search(string keyword)
    {
        // An empty or null keyword restores the full list in place instead of filtering.
        if (keyword.IsNullOrEmpty())
        {
            SelectedItemsForShow.Clear();
            SelectedItemsForShow.AddRange(SelectedItems.Values);
        }
        else
        {
            // Case-sensitive substring match on product number, sub number or product name; a new
            // list instance is assigned, so the list component receives a fresh Data reference.
            // Example: keyword "12" matches productNo "A123" but not productName "a1-2".
            SelectedItemsForShow = (from o in SelectedItems.Values where o.GetValueOrDefault("productNo").ToStr().Contains(keyword) || o.GetValueOrDefault("subNo").ToStr().Contains(keyword) || o.GetValueOrDefault("productName").ToStr().Contains(keyword) select o).ToList();
        }

        StateHasChanged();
        return Task.CompletedTask;
    }

    private async Task DeleteItem(Dictionary<string, object> item)
    {
        // Uses the indexer rather than GetValueOrDefault, so a row without a specId key throws
        // here.
        long specId = item["specId"].ToLong();
        // Looks the row up in the master set first; a row already removed elsewhere is ignored and
        // no dialog appears.
        Dictionary<string, object> cur = SelectedItems.GetValueOrDefault(specId);
        if (cur != null)
        {
            await Invoke(() =>
            {
                SelectedItemsForShow.Remove(cur);
                // Removes from both collections so the shown list and the footer total stay in
                // step.
                SelectedItems.Remove(specId);
                StateHasChanged();
                return Task.CompletedTask;
            }, null, item.GetValueOrDefault("productName").ToStr() ?? "", "是否确认删除？", DialogType.Warn);
        }
    }

    /// <summary>
    /// Overload used by the inline stepper: it carries the row's current batch number forward so
    /// that changing only the quantity keeps the batch.
    /// </summary>
    private Task InputCheckQuantity(Dictionary<string, object> item, decimal quantity)
    {
        string bn = item.GetValueOrDefault("batchNo").ToStr();
        InventoryQuantityVModel inventoryQuantityVModel = new InventoryQuantityVModel
        {
            Quantity = quantity,
            BatchNo = bn
        };
        return InputCheckQuantity(item, inventoryQuantityVModel);
    }

    private async Task InputCheckQuantity(Dictionary<string, object> item, InventoryQuantityVModel data)
    {
        // Shared path for the stepper and the quantity dialog, so both apply the same
        // positive-or-delete rule.
        long specId = item.GetValueOrDefault("specId").ToLong();
        Dictionary<string, object> cur = SelectedItems.GetValueOrDefault(specId);
        if (cur != null)
        {
            // Any positive quantity is written to both the master row and the displayed row, which
            // may be different dictionary instances. Example: stepper 2.5 sets checkQuantity 2.5
            // on both.
            if (data.Quantity > 0m)
            {
                cur["checkQuantity"] = data.Quantity;
                cur["batchNo"] = data.BatchNo;
                item["checkQuantity"] = data.Quantity;
                item["batchNo"] = data.BatchNo;
            }
            else
            {
                // Zero or negative counts as a request to remove the row, confirmed through the
                // same warning dialog as DeleteItem.
                await Invoke(() =>
                {
                    item["checkQuantity"] = 0;
                    item["batchNo"] = 0;
                    SelectedItemsForShow.Remove(cur);
                    SelectedItems.Remove(specId);
                    return Task.CompletedTask;
                }, null, item.GetValueOrDefault("productName").ToStr() ?? "", "是否确认删除？", DialogType.Warn);
            }
        }

        // Re-renders in every case so the stepper value and the footer total reflect the latest
        // state.
        StateHasChanged();
    }

    protected override async Task OnEnter()
    {
        // Stays null unless the submit inside the loading wrapper returns a ticket, which is the
        // only case that continues below.
        BaseTicketVModel ticket = null!;
        await InvokeInLoading(async () =>
        {
            // Details are built from the full master set, not the filtered view, so a search never
            // drops rows from the submission.
            SubmitData.details = (from kv in SelectedItems.Values
                                  select new QucikInventorySubmitDetailRequest
                                  {
                                      specId = kv.GetValueOrDefault("specId").ToLong(),
                                      checkQuantity = kv.GetValueOrDefault("checkQuantity").ToDecimal(),
                                      batchNo = kv.GetValueOrDefault("batchNo").ToStr()
                                  }).ToList();
            ticket = await QuickInventoryService.QuickInventorySubmit(SubmitData);
        });
        // A null ticket means saving did not produce a result; the page stays open with nothing
        // further done.
        if (ticket != null)
        {
            // Reports the saved ticket number; one callback audits the ticket and then shows a
            // success message and navigates, the other navigates to the list without auditing.
            await InvokeAfterTicketSuccess("快速盘点单保存成功", ticket.ticketNo, async delegate
            {
                await InvokeInLoading(async delegate
                {
                    await QuickInventoryService.QuickInventoryAudit(ticket.ticketId);
                }, async delegate
                {
                    await ShowInfo("审核成功");
                    await NavigateTo("inventory/quick/list");
                });
            }, async delegate
            {
                await NavigateTo("inventory/quick/list");
            });
        }
    }

    /// <summary>
    /// Opens the quantity dialog seeded with the row's current values; the dialog's result comes
    /// back through CheckQuantityChanged into InputCheckQuantity, so a zero result also triggers
    /// the delete confirmation.
    /// </summary>
    private async Task ShowCheckQuantityDailog(Dictionary<string, object> item)
    {
        await OverlayCompService.ShowDialogAsync<CheckProductQuantityDialog>(new Dictionary<string, object>
        {
            ["WarehouseId"] = SubmitData.warehouseId,
            ["SpecId"] = item.GetValueOrDefault("specId").ToLong(),
            ["ProductName"] = item.GetValueOrDefault("productName").ToStr(),
            ["ProductNo"] = item.GetValueOrDefault("productNo").ToStr(),
            ["BatchStockFlag"] = item.GetValueOrDefault("batchStockFlag").ToInt(),
            ["BatchNo"] = item.GetValueOrDefault("batchNo").ToStr(),
            ["CheckQuantity"] = item.GetValueOrDefault("checkQuantity").ToDecimal(),
            ["CheckQuantityChanged"] = EventCallback.Factory.Create(this, async delegate (InventoryQuantityVModel data)
            {
                await InputCheckQuantity(item, data);
            })
        }, true);
    }

    /// <summary>
    /// Wraps the whole page in the overlay layout component, passing RenderPage as its child
    /// content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderPage);
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the header with a back and clear button, the search box, the item list and the footer
    /// inside one scoped page container.
    /// </summary>
    private void RenderPage(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-ps-page");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-ps-page__header");
        builder.AddAttribute(5, CssScope);
        builder.OpenComponent<NavBarComp>(6);
        builder.AddComponentParameter(7, "Title", "已盘商品");
        // Going back only closes the overlay; the edits already made to SelectedItems stay in the
        // parent's dictionary.
        builder.AddComponentParameter(8, "OnGoBack", new Func<Task>(async () => await Close()));
        builder.AddAttribute(9, "NavBarRight", (RenderFragment)(navBuilder =>
        {
            navBuilder.OpenElement(0, "button");
            navBuilder.AddAttribute(1, "class", "b-ps-page__clear-btn");
            navBuilder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
            navBuilder.AddAttribute(3, CssScope);
            navBuilder.AddMarkupContent(4, "清空");
            navBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(10, "\n");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "b-ps-page__content");
        builder.AddAttribute(13, CssScope);
        builder.OpenComponent<SearchComp>(14);
        builder.AddComponentParameter(15, "Icon", TextInputIcon.Search);
        builder.AddComponentParameter(16, "Placeholder", "请输入商品名称、条码、助记码");
        builder.AddComponentParameter(17, "ShowScan", true);
        // Search runs on submit, not on each keystroke.
        builder.AddComponentParameter(18, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
        builder.CloseComponent();
        builder.AddMarkupContent(19, "\n");
        builder.OpenComponent<ListComp<Dictionary<string, object>>>(20);
        // Bound to the filtered list; re-renders pick up the reassigned instance produced by
        // Search.
        builder.AddComponentParameter(21, "Data", SelectedItemsForShow);
        builder.AddComponentParameter(22, "Class", "b-ps-page__product-list");
        builder.AddComponentParameter(23, "ItemClass", "b-product-item b-product-item--inventory-shopcart");
        // Activating a row opens the quantity dialog for that row.
        builder.AddComponentParameter(24, "OnChangedItem", new Func<Dictionary<string, object>, Task>(item => ShowCheckQuantityDailog(item)));
        builder.AddAttribute(25, "ItemTemplate", (RenderFragment<Dictionary<string, object>>)(item => itemBuilder =>
        {
            itemBuilder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(0);
            itemBuilder.AddComponentParameter(1, "Item", item);
            itemBuilder.AddAttribute(2, "ChildContent", RenderProductItem(item));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(26, "\n");

        // The footer uses sequence numbers from 100 upward, which keeps them apart from this
        // method's numbers because both write into the same builder.
        RenderFooter(builder);

        builder.CloseElement();
    }

    /// <summary>
    /// Returns a fragment per row: thumbnail with stock, remove button, name, number, spec,
    /// optional batch, and a quantity stepper with its unit.
    /// </summary>
    private RenderFragment RenderProductItem(Dictionary<string, object> item) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-product-item__thumb");
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-product-item__image");
        builder.AddAttribute(5, CssScope);
        builder.OpenComponent<ImgComp>(6);
        builder.AddComponentParameter(7, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
        builder.AddComponentParameter(8, "ImgDefUrl", "/images/empty/product_image_empty.png");
        builder.AddComponentParameter(9, "Alt", item.GetValueOrDefault("productName").ToStr());
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(10, "\n");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "b-product-item__stock");
        builder.AddAttribute(13, CssScope);
        builder.AddMarkupContent(14, "\n库存 ");
        builder.AddContent(15, item.GetValueOrDefault("stockQuantity").ToDecimal());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(16, "\n");

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "b-product-item__content");
        builder.AddAttribute(19, CssScope);

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "b-product-item__remove-btn");
        builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await DeleteItem(item)));
        // Stops the click from bubbling to the surrounding list item, so removing a row does not
        // also open the quantity dialog.
        builder.AddEventStopPropagationAttribute(23, "onclick", true);
        builder.AddAttribute(24, CssScope);
        builder.AddMarkupContent(25, "<i class=\"iconfont icon-remove-solid\" b-f45dwh6q6t></i>");
        builder.CloseElement();
        builder.AddMarkupContent(26, "\n");

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "b-product-item__name");
        builder.AddAttribute(29, CssScope);
        builder.AddContent(30, item.GetValueOrDefault("productName"));
        builder.CloseElement();
        builder.AddMarkupContent(31, "\n");

        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "b-product-item__barcode");
        builder.AddAttribute(34, CssScope);
        builder.AddContent(35, item.GetValueOrDefault("productNo"));
        builder.CloseElement();
        builder.AddMarkupContent(36, "\n");

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "b-product-item__spec-field");
        builder.AddAttribute(39, CssScope);
        builder.AddMarkupContent(40, "<label b-f45dwh6q6t>规格&nbsp;</label>\n");
        builder.OpenElement(41, "span");
        builder.AddAttribute(42, CssScope);
        builder.AddContent(43, item.GetValueOrDefault("specName"));
        builder.CloseElement();
        builder.CloseElement();

        // The batch number line appears only when batchStockFlag converts to exactly 1.
        if (item.GetValueOrDefault("batchStockFlag").ToInt() == 1)
        {
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "b-product-item__batch-no-field");
            builder.AddAttribute(46, CssScope);
            builder.AddMarkupContent(47, "<label b-f45dwh6q6t>批号&nbsp;</label>\n");
            builder.OpenElement(48, "span");
            builder.AddAttribute(49, CssScope);
            builder.AddContent(50, item.GetValueOrDefault("batchNo"));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "d-flex align-center mt-auto");
        builder.AddAttribute(53, CssScope);
        builder.OpenComponent<StepperComp>(54);
        builder.AddComponentParameter(55, "Class", "b-product-item__stepper");
        builder.AddComponentParameter(56, "Format", NumberInputFormat.Decimal4);
        // Min 0 keeps the stepper from going negative; reaching 0 routes to the delete
        // confirmation in InputCheckQuantity.
        builder.AddComponentParameter(57, "Min", (decimal?)0m);
        builder.AddComponentParameter(58, "Value", item.GetValueOrDefault("checkQuantity").ToDecimal());
        // Each stepper change goes through the decimal overload, which keeps the row's batch
        // number.
        builder.AddComponentParameter(59, "OnValueChanged", new Func<decimal, Task>(async val => await InputCheckQuantity(item, val)));
        builder.CloseComponent();
        builder.AddMarkupContent(60, "\n");
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "b-product-item__unit");
        builder.AddAttribute(63, CssScope);
        builder.AddContent(64, item.GetValueOrDefault("unitName"));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    };

    private void RenderFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(100, "div");
        builder.AddAttribute(101, "class", "b-ps-page__footer");
        builder.AddAttribute(102, CssScope);
        builder.OpenElement(103, "div");
        builder.AddAttribute(104, "class", "m-total-bar");
        builder.AddAttribute(105, CssScope);

        builder.OpenElement(106, "div");
        builder.AddAttribute(107, "class", "m-total-bar__total");
        builder.AddAttribute(108, CssScope);
        builder.AddMarkupContent(109, "<span class=\"m-total-bar__text\" b-f45dwh6q6t>合计数量</span>\n");
        builder.OpenElement(110, "span");
        builder.AddAttribute(111, "class", "m-total-bar__count");
        builder.AddAttribute(112, CssScope);
        // Sums checkQuantity over the master set, so rows hidden by a search still count. Example:
        // rows with 3 and 1.5 give 4.5.
        builder.AddContent(113, SelectedItems.Values.Sum(o => o.GetValueOrDefault("checkQuantity").ToDecimal()));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(114, "\n");

        builder.OpenElement(115, "button");
        builder.AddAttribute(116, "class", "m-total-bar__btn m-total-bar__btn--primary");
        // The confirm button runs the same submit-and-audit flow as OnEnter.
        builder.AddAttribute(117, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
        builder.AddAttribute(118, CssScope);
        builder.AddMarkupContent(119, "盘好了");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
