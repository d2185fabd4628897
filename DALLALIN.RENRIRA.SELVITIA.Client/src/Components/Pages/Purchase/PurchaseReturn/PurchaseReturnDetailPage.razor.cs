/*
 * Shows one purchase return ticket with its product lines and lets those lines be filtered,
 * edited, deleted, saved and audited while the ticket is unaudited; the page markup is built
 * directly in code. OnInitializedAsync loads the ticket and its details, turns each detail into a
 * field-name dictionary and keys them by specId in SelectedItems. SelectedItems is the working set
 * that the totals and Submit use. SelectedItemsForShow is the subset the list displays, and Query
 * rebuilds it from SelectedItems and the search keyword. Quantity changes from the row stepper and
 * from the quantity popup both go through InputQuantity, which checks them against the loaded
 * purchase settings and writes derived fields back into the shared entries.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn;

[Layout(typeof(NormalLayout))]
[Route("/purchase/return/detail/{ticketId:long}")]
public class PurchaseReturnDetailPage : BasePage
{
    /// <summary>
    /// Attribute name added with no value to each element rendered here and also written inline in
    /// the markup strings below, so both places must always carry the same text.
    /// </summary>
    private const string CssScope = "b-yx7iqfps15";

    [Inject]
    private PurchaseOrderService PurchaseOrderService { get; set; } = null!;

    [Inject]
    private PurchaseReturnService PurchaseReturnService { get; set; } = null!;

    /// <summary>
    /// Purchase settings that drive the price checks and decide which editing controls are enabled;
    /// they are fetched only for unaudited tickets, so other tickets keep the values of a newly
    /// constructed instance.
    /// </summary>
    private PurchaseSettingVModel Setting { get; set; } = new();
    /// <summary>
    /// Last submitted search text; null or empty means every line in SelectedItems is listed.
    /// </summary>
    private string? Keyword { get; set; }

    /// <summary>
    /// Ticket id taken from the route segment; OnInitializedAsync is the only place that reads it
    /// to load data.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public long TicketId { get; set; }
    /// <summary>
    /// Ticket header; it starts as an empty instance so rendering before the load finishes reads
    /// defaults, and the footer is only rendered once its id is above zero.
    /// </summary>
    private PurchaseReturnExtendVModel Ticket { get; set; } = new();

    /// <summary>
    /// Working set of lines keyed by specId, one dictionary per line; Submit sends its values, the
    /// footer totals sum over it, and the product overlay receives this same instance.
    /// </summary>
    private Dictionary<long, Dictionary<string, object?>> SelectedItems = new();
    /// <summary>
    /// Lines currently listed; every rebuild fills it with dictionary objects taken from
    /// SelectedItems, so an edit to an entry shows in both collections without copying.
    /// </summary>
    public List<Dictionary<string, object?>> SelectedItemsForShow { get; set; } = new();

    protected override async Task OnInitializedAsync()
    {
        // The loading work runs inside InvokeInLoading, whose result becomes IsLoadSuccess; each
        // step after the service call relies on that call having returned both the ticket and its
        // details.
        IsLoadSuccess = await InvokeInLoading(async () =>
        {
           // A single call returns both the header and the detail rows.
           var  vmall  = await PurchaseReturnService.PurchaseReturnFullGet(TicketId);
           Ticket = vmall.ticket;
           // Details become dictionaries so the rest of the page reads and writes fields by name,
           // such as "specId", "price" and "returnQuantity".
           var  details = vmall.details.CopyFrom<List<PurchaseReturnDetailExtendVModel>, List<Dictionary<string, object?>>>();
            // Duplicate specIds collapse to the first row of each group, so each spec appears
            // once; for example, two detail rows with specId 7 leave a single entry under key 7.
            SelectedItems = details.GroupBy(o => o.GetValueOrDefault("specId").ToLong())
                                   .ToDictionary(g => g.Key, g => g.FirstOrDefault()!);
            // Adds references, not copies, so later edits to SelectedItems entries appear in the
            // list without a rebuild.
            SelectedItemsForShow.AddRange(SelectedItems.Values);
            // Settings feed the price checks and the edit permissions, so they are requested only
            // while the ticket is still unaudited.
            if (Ticket.status == (int)AuditStatusEnum.NotAudit)
            {
                var setting = await PurchaseOrderService.PurchaseSetting();
                Setting = setting;
            }
        });
        // Base initialization runs after the data load, not before it.
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Handler for submitting the search box; it stores the text so that a later Query, such as the
    /// one after SelectProduct, applies the same filter.
    /// </summary>
    private Task Search(string value)
    {
        Keyword = value;

        return Query();
    }

    /// <summary>
    /// Rebuilds the displayed list from SelectedItems using Keyword; it returns a completed task
    /// because all of its work is synchronous.
    /// </summary>
    private Task Query()
    {
        // With no keyword, the existing list instance is cleared and refilled instead of being
        // replaced.
        if (Keyword.IsNullOrEmpty())
        {
            SelectedItemsForShow.Clear();
            SelectedItemsForShow.AddRange(SelectedItems.Values);
        }
        else
        {
            // Ordinal, case-sensitive substring match on product number, sub number or product
            // name; for example, the keyword "12" keeps a line whose productNo is "A123".
            SelectedItemsForShow = SelectedItems.Values.Where(o => o.GetValueOrDefault("productNo").ToStr().Contains(Keyword!) ||
                                                                   o.GetValueOrDefault("subNo").ToStr().Contains(Keyword!) ||
                                                                   o.GetValueOrDefault("productName").ToStr().Contains(Keyword!)).ToList();
        }

        // Forces a re-render so the list reflects the rebuilt data right away.
        StateHasChanged();

        return Task.CompletedTask;
    }
    /// <summary>
    /// Production date passed on when the stepper changes a quantity; a missing or null-date value
    /// falls back to today. For example, a line without "productionDate" converts to
    /// Consts.NullDate, passes the less-or-equal check and is replaced with today's date.
    /// </summary>
    private DateTime GetProductionDate(Dictionary<string, object?> item)
    {
        var today = DateTime.Today;

        var productionDate = item.GetValueOrDefault("productionDate").ToDateTime(Consts.NullDate);
        if (productionDate <= Consts.NullDate)
        {
            productionDate = today;
        }

        return productionDate;
    }

    /// <summary>
    /// Checks a new price and quantity for one line. If the line is in SelectedItems, it writes the
    /// quantities, price, amount and dates into that entry and into item, and a zero total removes
    /// the line. It returns false only when a price rule rejects the input and true otherwise; the
    /// popup callback passes this result back.
    /// </summary>
    private async Task<bool> InputQuantity(Dictionary<string, object?> item, decimal purPrice, decimal quantity, decimal giftQuantity,
                                           DateTime productionDate)
    {
        // Both price rules apply only to a positive paid quantity, so setting the quantity to 0
        // always passes and a line can be cleared even with a bad price. When purPriceIsZero is
        // "0", a zero price is rejected.
        if (Setting.purPriceIsZero == "0" && purPrice == 0 && quantity > 0)
        {
            await ShowError("商品[" + item.GetValueOrDefault("productName").ToStr() + "]进价不能为0");
            // Re-renders after the error so the row is redrawn from its stored, unchanged values.
            StateHasChanged();
            return false;
        }
        // When purchasePriceTip is "1", a price above the line's basePurPrice is rejected; for
        // example, with a base of 10, a price of 10.5 fails and a price of 10 passes.
        if (Setting.purchasePriceTip == "1" && purPrice > item.GetValueOrDefault("basePurPrice").ToDecimal() && quantity > 0)
        {
            await ShowError("商品[" + item.GetValueOrDefault("productName").ToStr() + "]采购进价不能大于商品档案进价");
            StateHasChanged();
            return false;
        }

        // Divisor used to derive qty below.
        decimal purchaseSpec = item.GetValueOrDefault("purchaseSpec").ToDecimal();
        long specId = item.GetValueOrDefault("specId").ToLong();
        // Only lines already in SelectedItems are updated; for any other specId nothing is written
        // and the method still returns true.
        if (SelectedItems.GetValueOrDefault(specId) is { } sel)
        {
            // The gift quantity counts toward keeping a line: 0 paid and 2 gift keeps it, while 0
            // and 0 removes it.
            if (quantity + giftQuantity > 0)
            {
                decimal shelfLife = item.GetValueOrDefault("validDays").ToDecimal();
                // Dates are kept only for products with a positive validDays. Expiry is the
                // production date plus validDays truncated to whole days, so 30.9 adds 30 days.
                // All other lines get Consts.NullDate for both dates.
                if (shelfLife > 0)
                {
                    sel["productionDate"] = productionDate;
                    sel["expiryTime"] = productionDate.AddDays((int)shelfLife);
                }
                else
                {
                    sel["productionDate"] = Consts.NullDate;
                    sel["expiryTime"] = Consts.NullDate;
                }
                sel["returnQuantity"] = quantity;
                // qty is derived from the paid quantity alone, via Divide4Fix with purchaseSpec;
                // the gift quantity does not enter it.
                sel["qty"] = Divide4Fix(quantity, purchaseSpec, 1);
                sel["giftReturnQuantity"] = giftQuantity;
                sel["price"] = purPrice;
                // The amount covers only the paid quantity; for example, price 2.5 and quantity 4
                // give 10, whatever the gift quantity.
                sel["amount"] = Multiply2Fix(purPrice, quantity);

                //显示
                item["returnQuantity"] = quantity;
                // item may be the very dictionary held as sel, in which case these writes land on
                // the same object; when it is a separate dictionary, they keep the row display in
                // step with the stored entry.
                item["qty"] = sel["qty"];
                item["giftReturnQuantity"] = giftQuantity;
                item["price"] = purPrice;
                item["amount"] = sel["amount"];
                item["productionDate"] = sel["productionDate"];
                item["expiryTime"] = sel["expiryTime"];
            }
            else
            {
                // The zeroed row loses its price and dates so it no longer shows stale values;
                // because the entry also leaves both collections, it stops counting in the totals
                // and in Submit.
                item["returnQuantity"] = 0;
                item["qty"] = 0;
                item["giftReturnQuantity"] = 0;
                item.Remove("price");
                item.Remove("productionDate");
                item.Remove("expiryTime");

                // Removal is by specId in both collections, so the row disappears whether or not
                // the current filter showed it.
                SelectedItems.Remove(specId);
                SelectedItemsForShow.RemoveAll(o => o.GetValueOrDefault("specId").ToLong() == specId);
            }
        }

        // This re-render covers both the updated case and the removed case.
        StateHasChanged();
        return true;
    }

    /// <summary>
    /// Opens the quantity popup for a tapped row unless the ticket is audited. The popup gets a
    /// deep copy, so its edits reach the page only through OnSubmit.
    /// </summary>
    private async Task ShowProductQuantityPopup(Dictionary<string, object?> item)
    {
        //已审核
        if (Ticket.status == 1)
        {
            return;
        }

        // Current, Setting and OnSubmit are handed over as a dictionary keyed by name, so these
        // keys must match what the popup expects.
        await OverlayCompService.ShowPopupAsync<PurchaseReturnProductQuantityPopup>(new Dictionary<string, object?>
        {
            ["Current"] = item.DeepCloneByEmit(),
            ["Setting"] = Setting,
            ["OnSubmit"] = new Func<Dictionary<string, object?>, decimal, decimal, decimal, DateTime, Task<bool>>(async (list, purPrice,
                                                                                                                         quantity,
                                                                                                                         giftQuantity,
                                                                                                                         productionDate
                                                                                                                        ) =>
                                                                                                                      {
                                                                                                                          // The popup hands back its copy, so the live entry
                                                                                                                          // is looked up again by specId; if the line was
                                                                                                                          // removed in the meantime, an error is shown and
                                                                                                                          // false is returned instead of recreating it.
                                                                                                                          var current =
                                                                                                                              SelectedItems.GetValueOrDefault(list
                                                                                                                                  .GetValueOrDefault("specId")
                                                                                                                                  .ToLong());
                                                                                                                          if (current == null)
                                                                                                                          {
                                                                                                                              await ShowError(
                                                                                                                               "找不到商品记录");
                                                                                                                              return false;
                                                                                                                          }

                                                                                                                          // current comes from SelectedItems, so InputQuantity
                                                                                                                          // updates the stored entry directly.
                                                                                                                          return await InputQuantity(
                                                                                                                           current, purPrice,
                                                                                                                           quantity,
                                                                                                                           giftQuantity,
                                                                                                                           productionDate);
                                                                                                                      })
        });
    }

    /// <summary>
    /// Opens the product list overlay for adding or changing lines, then reruns Query so the shown
    /// list reflects SelectedItems and the current keyword.
    /// </summary>
    private async Task SelectProduct()
    {
        // SelectedItems is passed as the same dictionary instance, not a copy, so whatever the
        // overlay does to it is what Query and Submit see afterwards.
        await OverlayCompService.ShowPopupAsync<PurchaseReturnProductListOverlayPage, bool>(new()
        {
            ["Ticket"] =  Ticket,
            ["Setting"] = Setting,
            ["SelectedItems"] = SelectedItems
        });

        await Query();
    }

    /// <summary>
    /// The delete call, a follow-up that shows a notice and navigates back, the confirmation text
    /// and DialogType.Warn are all handed to InvokeInLoading.
    /// </summary>
    private async Task Delete()
    {
        await InvokeInLoading(async () =>
        {
            await PurchaseReturnService.PurchaseReturnDelete(TicketId);
        }, async () =>
        {
            await ShowInfo("删除成功");
            await GoBack();
        }, "是否确定删除该单据？", confirmType: DialogType.Warn);
    }

    /// <summary>
    /// Audits the ticket as the service currently holds it; only TicketId is sent, so unsaved line
    /// edits on the page are not included.
    /// </summary>
    private async Task Audit()
    {
        await InvokeInLoading(async () =>
        {
            await PurchaseReturnService.PurchaseReturnAudit(TicketId);
        }, async () =>
        {
            await ShowInfo("审核成功");
            await GoBack();
        }, "是否确定审核？");
    }

    /// <summary>
    /// Saves the header and every line in SelectedItems, then offers to audit the saved ticket or
    /// go back.
    /// </summary>
    private async Task Submit()
    {
        // Filled inside the first delegate and read in the second, so it must be declared outside
        // both lambdas.
        BaseTicketVModel? ticket = null;
        await InvokeInLoading(async () =>
        {
            // SelectedItems values are sent, not SelectedItemsForShow, so a search filter never
            // drops lines from the save. The cast passes the extended header as the type the
            // service takes.
            ticket = await PurchaseReturnService.PurchaseReturnSubmit((PurchaseReturnVModel)Ticket, SelectedItems.Values.ToList());
        }, async () =>
        {
            // A null result means nothing came back to audit, so no follow-up is offered.
            if (ticket != null)
            {
                // Receives the message, the new ticket number, an audit action and GoBack as the
                // alternative.
                await InvokeAfterTicketSuccess("采购退货保存成功", ticket.ticketNo, async () =>
                {
                    await InvokeInLoading(async () =>
                    {
                        // Audits by the id returned from the save, not by TicketId.
                        await PurchaseReturnService.PurchaseReturnAudit(ticket.ticketId);
                    }, async () =>
                    {
                        await ShowInfo("审核成功");
                        await GoBack();
                    }, "", "", DialogType.CommonConfirm, null, true, false, "加载中...");
                }, GoBack);
            }
        });
    }

    /// <summary>
    /// Builds the page from a header card, a search box, the product list and a footer whose
    /// content depends on the ticket status. Sequence numbers in each builder call are constants
    /// that Blazor's diffing uses to match output across renders, so each call site must keep its
    /// own fixed number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "b-od-page b-od-page--purchase");
        // Adds the scope attribute with no value; each element below follows the same pattern.
        __builder.AddAttribute(2, CssScope);
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "b-od-page__header");
        __builder.AddAttribute(5, CssScope);
        __builder.OpenComponent<NavBarComp>(6);
        __builder.AddComponentParameter(7, "Class", "b-od-page__navbar");
        __builder.AddComponentParameter(8, "Title", "采购退货详情");
        __builder.AddComponentParameter(9, "BackUrl", "purchase/return/list");
        // Stores the nav bar instance in RefNavBarComp whenever it is rendered.
        __builder.AddComponentReferenceCapture(10, value => RefNavBarComp = (NavBarComp)value);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(11, "\n    ");
        __builder.OpenElement(12, "div");
        __builder.AddAttribute(13, "class", "b-od-page__content");
        __builder.AddAttribute(14, CssScope);
        __builder.OpenElement(15, "div");
        __builder.AddAttribute(16, "class", "b-oi-card");
        __builder.AddAttribute(17, CssScope);
        __builder.OpenElement(18, "ul");
        __builder.AddAttribute(19, "class", "b-oi-card__list");
        __builder.AddAttribute(20, CssScope);
        // Header fields render through FormItem and show the loaded ticket, or an empty instance's
        // defaults before the load completes.
        __builder.AddContent(21, FormItem("入库单号", Ticket.no, "b-oi-card__value--bold"));
        __builder.AddMarkupContent(22, "\n                ");
        __builder.AddContent(23, FormItem("退货仓库", Ticket.warehouseName));
        __builder.AddMarkupContent(24, "\n                ");
        __builder.AddContent(25, FormItem("供应商", Ticket.supplierName));
        __builder.AddMarkupContent(26, "\n                ");
        __builder.AddContent(27, FormItem("引用单号", Ticket.purchaseReceiptNo));
        __builder.AddMarkupContent(28, "\n                ");
        // Status 0 is styled as danger and 1 as success; any other value gets no extra class.
        var statusClass = Ticket.status switch
        {
            0 => "b-oi-card__value--danger",
            1 => "b-oi-card__value--success",
            _ => ""
        };
        // The status label text comes from BusinessDefData, and the colour class from the switch
        // above.
        __builder.AddContent(29, FormItem("审核状态", BusinessDefData.GetAuditStatusName(Ticket.status), statusClass));
        __builder.AddMarkupContent(30, "\n                ");
        __builder.AddContent(31, FormItem("备注", Ticket.description));
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(32, "\n        ");
        __builder.OpenComponent<SearchComp>(33);
        __builder.AddComponentParameter(34, "Class", "b-od-page__search");
        __builder.AddComponentParameter(35, "Icon", TextInputIcon.Search);
        __builder.AddComponentParameter(36, "Placeholder", "商品名称、条码、助记码");
        // RightFragment returns null when the edit button is not allowed.
        __builder.AddComponentParameter(37, "RightFragment", RightFragment());
        __builder.AddComponentParameter(38, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
        __builder.AddComponentParameter(39, "ShowScan", true);
        __builder.CloseComponent();
        __builder.AddMarkupContent(40, "\n        ");
        __builder.OpenElement(41, "div");
        __builder.AddAttribute(42, "class", "b-od-page__product-card");
        __builder.AddAttribute(43, CssScope);
        __builder.OpenComponent<ListComp<Dictionary<string, object?>>>(44);
        // Bound to the filtered list, while the totals use SelectedItems, so the totals include
        // lines the filter hides.
        __builder.AddComponentParameter(45, "Data", SelectedItemsForShow);
        __builder.AddComponentParameter(46, "Class", "b-od-page__product-list");
        __builder.AddComponentParameter(47, "ItemClass", "b-product-item b-product-item--purchase-detail");
        // Tapping a row opens the quantity popup.
        __builder.AddComponentParameter(48, "OnChangedItem", new Func<Dictionary<string, object?>, Task>(item => ShowProductQuantityPopup(item)));
        // Each row reads fields by name from its line dictionary, using the same keys that
        // InputQuantity writes.
        __builder.AddAttribute(49, "ItemTemplate", (RenderFragment<Dictionary<string, object?>>)(item => __builder2 =>
        {
            __builder2.OpenComponent<ListItemTemplate<Dictionary<string, object?>>>(50);
            __builder2.AddComponentParameter(51, "Item", item);
            __builder2.AddAttribute(52, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenElement(53, "div");
                __builder3.AddAttribute(54, "class", "b-product-item__thumb");
                __builder3.AddAttribute(55, CssScope);
                __builder3.OpenElement(56, "div");
                __builder3.AddAttribute(57, "class", "b-product-item__image");
                __builder3.AddAttribute(58, CssScope);
                __builder3.OpenComponent<ImgComp>(59);
                __builder3.AddComponentParameter(60, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
                __builder3.AddComponentParameter(61, "ImgDefUrl", "/images/empty/product_image_empty.png");
                __builder3.AddComponentParameter(62, "Alt", "");
                __builder3.CloseComponent();
                __builder3.CloseElement();
                __builder3.AddMarkupContent(63, "\n                            ");
                __builder3.OpenElement(64, "div");
                __builder3.AddAttribute(65, "class", "b-product-item__stock");
                __builder3.AddAttribute(66, CssScope);
                __builder3.AddMarkupContent(67, "\n                                库存 ");
                // Warehouse stock is for display only, rounded by Retain4Fix; this code does not
                // check it against the return quantity.
                __builder3.AddContent(68, item.GetValueOrDefault("warehouseStock").ToDecimal().Retain4Fix());
                __builder3.CloseElement();
                __builder3.CloseElement();
                __builder3.AddMarkupContent(69, "\n                        ");
                __builder3.OpenElement(70, "div");
                __builder3.AddAttribute(71, "class", "b-product-item__content");
                __builder3.AddAttribute(72, CssScope);
                __builder3.OpenElement(73, "div");
                __builder3.AddAttribute(74, "class", "d-flex align-center");
                __builder3.AddAttribute(75, CssScope);
                __builder3.OpenElement(76, "div");
                __builder3.AddAttribute(77, "class", "b-product-item__name");
                __builder3.AddAttribute(78, CssScope);
                __builder3.AddContent(79, item.GetValueOrDefault("productName"));
                __builder3.CloseElement();
                // Audited tickets show the stored return quantity and unit as text; status 0 shows
                // the stepper further down instead.
                if (Ticket.status == 1)
                {
                    __builder3.OpenElement(80, "div");
                    __builder3.AddAttribute(81, "class", "b-product-item__count");
                    __builder3.AddAttribute(82, CssScope);
                    __builder3.AddContent(83, item.GetValueOrDefault("returnQuantity").ToDecimal().Retain4Fix());
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();
                __builder3.AddMarkupContent(84, "\n                            ");
                __builder3.OpenElement(85, "div");
                __builder3.AddAttribute(86, "class", "d-flex align-center");
                __builder3.AddAttribute(87, CssScope);
                __builder3.OpenElement(88, "div");
                __builder3.AddAttribute(89, "class", "b-product-item__barcode");
                __builder3.AddAttribute(90, CssScope);
                __builder3.AddContent(91, item.GetValueOrDefault("productNo"));
                __builder3.CloseElement();
                if (Ticket.status == 1)
                {
                    __builder3.OpenElement(92, "div");
                    __builder3.AddAttribute(93, "class", "b-product-item__unit-field");
                    __builder3.AddAttribute(94, CssScope);
                    __builder3.AddMarkupContent(95, "<label b-yx7iqfps15>单位：</label>\n                                        ");
                    __builder3.OpenElement(96, "span");
                    __builder3.AddAttribute(97, CssScope);
                    __builder3.AddContent(98, item.GetValueOrDefault("unitName"));
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                __builder3.OpenElement(99, "div");
                __builder3.AddAttribute(100, "class", "b-product-item__spec-field");
                __builder3.AddAttribute(101, CssScope);
                __builder3.AddMarkupContent(102, "<label b-yx7iqfps15>规格：</label>\n                                    ");
                __builder3.OpenElement(103, "span");
                __builder3.AddAttribute(104, CssScope);
                __builder3.AddContent(105, item.GetValueOrDefault("specName"));
                __builder3.CloseElement();
                __builder3.CloseElement();
                __builder3.CloseElement();
                __builder3.AddMarkupContent(106, "\n                            ");
                __builder3.OpenElement(107, "div");
                __builder3.AddAttribute(108, "class", "d-flex align-center mt-auto");
                __builder3.AddAttribute(109, CssScope);
                // Price and amount are hidden unless the user may view purchase prices; the
                // stepper works either way.
                if (CanViewPrice(PriceType.Purchase))
                {
                    __builder3.OpenElement(110, "div");
                    __builder3.AddAttribute(111, "class", "b-product-item__price-field");
                    __builder3.AddAttribute(112, CssScope);
                    __builder3.AddMarkupContent(113, "<label b-yx7iqfps15>进价</label>\n                                        ");
                    __builder3.OpenElement(114, "span");
                    __builder3.AddAttribute(115, CssScope);
                    __builder3.AddContent(116, item.GetValueOrDefault("price").ToDecimal().Retain4Fix());
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(117, "\n                                    ");
                    __builder3.OpenElement(118, "div");
                    __builder3.AddAttribute(119, "class", "b-product-item__amount-field");
                    __builder3.AddAttribute(120, CssScope);
                    __builder3.AddMarkupContent(121, "<label b-yx7iqfps15>金额</label>\n                                        ");
                    __builder3.OpenElement(122, "span");
                    __builder3.AddAttribute(123, CssScope);
                    __builder3.AddContent(124, item.GetValueOrDefault("amount").ToDecimal().Retain2Fix());
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();
                __builder3.AddMarkupContent(125, "\n                            ");
                __builder3.OpenElement(126, "div");
                __builder3.AddAttribute(127, "class", "d-flex align-center");
                __builder3.AddAttribute(128, "style", "margin-top: 0.5rem;");
                __builder3.AddAttribute(129, CssScope);
                __builder3.OpenElement(130, "div");
                __builder3.AddAttribute(131, "class", "b-product-item__qty-field");
                __builder3.AddAttribute(132, CssScope);
                __builder3.AddMarkupContent(133, "<label b-yx7iqfps15>箱数</label>\n                                    ");
                __builder3.OpenElement(134, "span");
                __builder3.AddAttribute(135, CssScope);
                __builder3.AddContent(136, item.GetValueOrDefault("qty").ToDecimal().Retain4Fix());
                __builder3.CloseElement();
                __builder3.CloseElement();
                __builder3.AddMarkupContent(137, "\n                                ");
                __builder3.OpenElement(138, "div");
                __builder3.AddAttribute(139, "class", "b-product-item__gift-field");
                __builder3.AddAttribute(140, CssScope);
                __builder3.AddMarkupContent(141, "<label b-yx7iqfps15>赠送</label>\n                                    ");
                __builder3.OpenElement(142, "span");
                __builder3.AddAttribute(143, CssScope);
                __builder3.AddContent(144, item.GetValueOrDefault("giftReturnQuantity").ToDecimal().Retain4Fix());
                __builder3.CloseElement();
                __builder3.CloseElement();
                // The stepper appears only for status 0, and Disabled blocks it when the settings
                // do not allow changing the return quantity.
                if (Ticket.status == 0)
                {
                    __builder3.OpenComponent<StepperComp>(145);
                    __builder3.AddComponentParameter(146, "Class", "b-product-item__stepper");
                    __builder3.AddComponentParameter(147, "Disabled", !Setting.CanModifyReturnQuantity);
                    __builder3.AddComponentParameter(148, "Format", NumberInputFormat.Decimal4);
                    __builder3.AddComponentParameter(149, "Min", (decimal?)0m);
                    // A minimum of 0 lets the user clear a line, which InputQuantity turns into
                    // removal when the gift quantity is also 0.
                    __builder3.AddComponentParameter(150, "Value", item.GetValueOrDefault("returnQuantity").ToDecimal());
                    __builder3.AddComponentParameter(151, "OnValueChanged", new Func<decimal, Task>(async val =>
                    {
                        // Keeps the current price and gift quantity and changes only the paid
                        // quantity. The date comes from GetProductionDate, so a line without one
                        // is dated today if its product has a shelf life.
                        await InputQuantity(item, item.GetValueOrDefault("price").ToDecimal(), val,
                                            item.GetValueOrDefault("giftReturnQuantity").ToDecimal(), GetProductionDate(item));
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(152, "\n                                    ");
                    __builder3.OpenElement(153, "div");
                    __builder3.AddAttribute(154, "class", "b-product-item__unit");
                    __builder3.AddAttribute(155, CssScope);
                    __builder3.AddContent(156, item.GetValueOrDefault("unitName"));
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();
                __builder3.CloseElement();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(157, "\n    ");
        __builder.OpenElement(158, "div");
        __builder.AddAttribute(159, "class", "b-od-page__footer");
        __builder.AddAttribute(160, "style", "box-shadow: none;");
        __builder.AddAttribute(161, CssScope);
        // The footer stays empty until the ticket has a positive id, which covers the time before
        // loading finishes.
        if (Ticket.id > 0)
        {
            // Status 0 gets the totals prompt with Delete, Save and Audit buttons; every other
            // status gets the plain totals bar.
            if (Ticket.status == 0)
            {
                __builder.AddContent(162, SummaryWithButton);
                __builder.OpenElement(163, "div");
                __builder.AddAttribute(164, "class", "m-action-bar b-od-page__action-bar");
                __builder.AddAttribute(165, CssScope);
                __builder.OpenElement(166, "button");
                __builder.AddAttribute(167, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                __builder.AddAttribute(168, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Delete));
                __builder.AddAttribute(169, CssScope);
                __builder.AddMarkupContent(170, "删除");
                __builder.CloseElement();
                __builder.AddMarkupContent(171, "\n                    ");
                __builder.OpenElement(172, "button");
                __builder.AddAttribute(173, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                __builder.AddAttribute(174, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                __builder.AddAttribute(175, CssScope);
                __builder.AddMarkupContent(176, "保存");
                __builder.CloseElement();
                __builder.AddMarkupContent(177, "\n                    ");
                __builder.OpenElement(178, "button");
                __builder.AddAttribute(179, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                __builder.AddAttribute(180, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Audit));
                __builder.AddAttribute(181, CssScope);
                __builder.AddMarkupContent(182, "审核");
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else
            {
                __builder.AddContent(183, SummaryWithNoButton);
            }
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }

    /// <summary>
    /// Supplies the search box's right-hand button for reopening product selection, but only while
    /// status is 0 and the settings allow changing lines.
    /// </summary>
    private RenderFragment? RightFragment()
    {
        if (Ticket.status == 0 && Setting.CanModifyReturnItem)
        {
            return __builder2 =>
            {
                __builder2.OpenElement(184, "button");
                __builder2.AddAttribute(185, "class", "b-od-page__edit-btn");
                __builder2.AddAttribute(186, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
                __builder2.AddAttribute(187, CssScope);
                __builder2.AddMarkupContent(188, "继续选货");
                __builder2.CloseElement();
            };
        }

        return null;
    }

    /// <summary>
    /// Renders one label-value pair of the header card as text. className is appended to the base
    /// class after a space, so an empty className leaves just the base class and a trailing space.
    /// </summary>
    private RenderFragment FormItem(string title, string value, string className = "")
    {
        return __builder2 =>
        {
            __builder2.OpenElement(189, "li");
            __builder2.AddAttribute(190, "class", "b-oi-card__item");
            __builder2.AddAttribute(191, CssScope);
            __builder2.OpenElement(192, "div");
            __builder2.AddAttribute(193, "class", "b-oi-card__label");
            __builder2.AddAttribute(194, CssScope);
            __builder2.AddContent(195, title);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(196, "\n            ");
            __builder2.OpenElement(197, "div");
            __builder2.AddAttribute(198, "class", "b-oi-card__value " + className);
            __builder2.AddAttribute(199, CssScope);
            __builder2.AddContent(200, value);
            __builder2.CloseElement();
            __builder2.CloseElement();
        };
    }

    /// <summary>
    /// Totals prompt shown with the action buttons; it is rebuilt on each render, so the totals
    /// follow every change to SelectedItems.
    /// </summary>
    private RenderFragment SummaryWithButton
    {//带底部操作按钮
        get
        {
            return __builder2 =>
            {
                __builder2.OpenElement(201, "div");
                __builder2.AddAttribute(202, "class", "m-prompt");
                __builder2.AddAttribute(203, CssScope);
                __builder2.AddMarkupContent(204, "<span class=\"m-prompt__text\" b-yx7iqfps15>合计数量</span>\n        ");
                __builder2.OpenElement(205, "span");
                __builder2.AddAttribute(206, "class", "m-prompt__count");
                __builder2.AddAttribute(207, CssScope);
                // Total quantity adds the paid and gift quantities over all of SelectedItems; for
                // example, lines with 3 paid plus 1 gift and 2 paid plus 0 gift show 6.
                __builder2.AddContent(208, SelectedItems.Values.Sum(o => o.GetValueOrDefault("returnQuantity").ToDecimal() + o.GetValueOrDefault("giftReturnQuantity").ToDecimal()).Retain4Fix());
                __builder2.CloseElement();
                if (CanViewPrice(PriceType.Purchase))
                {
                    __builder2.AddMarkupContent(209, "<span class=\"m-prompt__text\" b-yx7iqfps15>，金额</span>\n        ");
                    __builder2.OpenElement(210, "span");
                    __builder2.AddAttribute(211, "class", "m-prompt__amount");
                    __builder2.AddAttribute(212, CssScope);
                    // The amount is recomputed from price and paid quantity for each line rather
                    // than read from the stored "amount"; for example, 2.5 × 4 plus 1 × 3 gives
                    // 13.
                    __builder2.AddContent(213, SelectedItems.Values.Sum(o => Multiply2Fix(o.GetValueOrDefault("price").ToDecimal(), o.GetValueOrDefault("returnQuantity").ToDecimal())));
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
            };
        }
    }
    /// <summary>
    /// Read-only totals bar for any status other than 0, laid out with its own bar classes.
    /// </summary>
    private RenderFragment SummaryWithNoButton
    {//不带底部操作按钮
        get
        {
            return __builder2 =>
            {
                __builder2.OpenElement(214, "div");
                __builder2.AddAttribute(215, "class", "m-total-bar b-od-page__total-bar");
                __builder2.AddAttribute(216, CssScope);
                __builder2.OpenElement(217, "div");
                __builder2.AddAttribute(218, "class", "m-total-bar__total");
                __builder2.AddAttribute(219, CssScope);
                __builder2.AddMarkupContent(220, "<span class=\"m-total-bar__text\" b-yx7iqfps15>合计数量</span>\n        ");
                __builder2.OpenElement(221, "span");
                __builder2.AddAttribute(222, "class", "m-total-bar__count");
                __builder2.AddAttribute(223, CssScope);
                // Same quantity sum as the button variant, gift quantities included.
                __builder2.AddContent(224, SelectedItems.Values.Sum(o => o.GetValueOrDefault("returnQuantity").ToDecimal() + o.GetValueOrDefault("giftReturnQuantity").ToDecimal()).Retain4Fix());
                __builder2.CloseElement();
                if (CanViewPrice(PriceType.Purchase))
                {
                    __builder2.AddMarkupContent(225, "<span class=\"m-total-bar__text\" b-yx7iqfps15>，金额</span>\n            ");
                    __builder2.OpenElement(226, "span");
                    __builder2.AddAttribute(227, "class", "m-total-bar__amount");
                    __builder2.AddAttribute(228, CssScope);
                    // Same amount rule as the button variant: price times paid quantity for each
                    // line, with gifts excluded.
                    __builder2.AddContent(229, SelectedItems.Values.Sum(o => Multiply2Fix(o.GetValueOrDefault("price").ToDecimal(), o.GetValueOrDefault("returnQuantity").ToDecimal())));
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
                __builder2.CloseElement();
            };
        }
    }
}
