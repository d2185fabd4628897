/*
 * Shows one purchase receipt loaded by the route's ticket id, lets the user change its lines while
 * it is not audited, and sends save, delete and audit requests to PurchaseReceiptService.
 * OnInitializedAsync turns the receipt details into string-keyed dictionaries held in
 * SelectedItems, one per specId, and Query copies or filters those same dictionary objects into
 * SelectedItemsForShow, which the list renders. Quantity edits from the row stepper and from the
 * quantity popup both end in InputQuantity, which checks the price against Setting, writes the
 * shared entry and drops a line whose received and gift quantities are both zero. Submit posts
 * SelectedItems.Values, so whatever that dictionary holds at that moment is what gets saved.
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
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt
{
    /// <summary>
    /// The long constraint makes the route match only a numeric last segment, which Blazor binds to
    /// TicketId by name.
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/purchase/receipt/detail/{ticketId:long}")]
    public class PurchaseReceiptDetailPage : BasePage
    {
        /// <summary>
        /// Scope attribute added to every element this class renders and written literally into the
        /// label markup strings below, so scoped stylesheet rules match; changing it means changing
        /// both places.
        /// </summary>
        private const string CssScope = "b-6dw7g44l06";

        [Inject]
        private PurchaseOrderService PurchaseOrderService { get; set; } = null!;

        [Inject]
        private PurchaseReceiptService PurchaseReceiptService { get; set; } = null!;

        /// <summary>
        /// Starts as a default instance and is replaced from PurchaseSetting only for unaudited
        /// receipts, so audited views read its defaults.
        /// </summary>
        private PurchaseSettingVModel Setting { get; set; } = new();

        private PurchaseReceiptExtendVModel Ticket { get; set; } = new();

        /// <summary>
        /// Working set of receipt lines keyed by specId; each value is the same dictionary object
        /// the list shows, so edits through either reach the other. Submit sends its values and
        /// both summaries sum them.
        /// </summary>
        private Dictionary<long, Dictionary<string, object?>> SelectedItems = new();

        /// <summary>
        /// Subset of the SelectedItems values currently listed; rebuilt by Query and trimmed by
        /// InputQuantity when a line is removed.
        /// </summary>
        private List<Dictionary<string, object?>> SelectedItemsForShow { get; set; } = new();

        /// <summary>
        /// Last search text; Query filters by it.
        /// </summary>
        private string Keyword { get; set; } = null!;

        [Parameter, EditorRequired]
        public long TicketId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // All loading runs inside InvokeInLoading and its boolean result is kept in
            // IsLoadSuccess.
            IsLoadSuccess = await InvokeInLoading(async () =>
            {
                var vm = await PurchaseReceiptService.PurchaseReceiptFullGet(TicketId);
                Ticket = vm.ticket!;

                // Details become dictionaries so the page can add and remove per-line keys such as
                // price, productionDate and expiryTime.
                var list = ObjectCopyUtil.CopyFrom<List<PurchaseReceiptDetailExtendVModel>, List<Dictionary<string, object?>>>(vm.details);
                // Grouping by specId keeps only the first detail of each group, so if details A
                // and B share specId 12, only A becomes a line and B is not sent again by Submit.
                SelectedItems = list.GroupBy(o => o.GetValueOrDefault("specId").ToLong()).ToDictionary(g => g.Key, g => g.FirstOrDefault()!);
                // Adds the same dictionary objects, not copies, so the shown list and
                // SelectedItems share entries.
                SelectedItemsForShow.AddRange(SelectedItems.Values);

                // Settings are fetched only while the receipt is unaudited; once audited the page
                // offers no line editing.
                if (Ticket.status == (int)AuditStatusEnum.NotAudit)
                {
                    Setting = await PurchaseOrderService.PurchaseSetting();
                }
            });

            await base.OnInitializedAsync();
        }

        private async Task SelectProduct()
        {
            // The overlay receives the SelectedItems instance itself along with Ticket and
            // Setting; after it closes, Query rebuilds the shown list from whatever SelectedItems
            // then holds. The bool popup result is not used.
            await OverlayCompService.ShowPopupAsync<PurchaseReceiptProductListOverlayPage, bool>(new Dictionary<string, object?>
            {
                { nameof(PurchaseReceiptProductListOverlayPage.Ticket), Ticket },
                { nameof(PurchaseReceiptProductListOverlayPage.Setting), Setting },
                {nameof(PurchaseReceiptProductListOverlayPage.SelectedItems), SelectedItems}
            });

            await Query();
        }

        private async Task Search(string value)
        {
            // Stores the text and re-runs Query; an empty submit restores the full list.
            Keyword = value;
            await Query();
        }

        /// <summary>
        /// Runs synchronously and returns a completed task so it can be awaited like the other
        /// handlers.
        /// </summary>
        private Task Query()
        {
            // With no keyword the existing list object is cleared and refilled in place.
            if (Keyword.IsNullOrEmpty())
            {
                SelectedItemsForShow.Clear();
                SelectedItemsForShow.AddRange(SelectedItems.Values);
            }
            else
            {
                // A keyword replaces the list with a new one holding entries whose productNo,
                // subNo or productName contain it; string.Contains with a string argument compares
                // ordinally, so the match is case-sensitive.
                this.SelectedItemsForShow = SelectedItems.Values.Where(o =>
                o.GetValueOrDefault("productNo").ToStr().Contains(Keyword) ||
                o.GetValueOrDefault("subNo").ToStr().Contains(Keyword) ||
                o.GetValueOrDefault("productName").ToStr().Contains(Keyword)).ToList();
            }

            // Forces a render so ListComp receives the rebuilt list.
            StateHasChanged();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the line's stored production date, or today when none is stored; any value at or
        /// before Consts.NullDate counts as unset, so a stored NullDate also becomes today.
        /// </summary>
        private DateTime GetProductionDate(Dictionary<string, object?> item)
        {
            var defProductionDate = DateTime.Today;
            // Consts.NullDate is passed as the ToDateTime fallback, which sends that fallback into
            // the unset branch below.
            var productionDate = item.GetValueOrDefault("productionDate").ToDateTime(Consts.NullDate);
            if (productionDate <= Consts.NullDate)
            {
                productionDate = defProductionDate;
            }

            return productionDate;
        }

        /// <summary>
        /// Checks a new price, received quantity, gift quantity and production date for one line,
        /// writes them into the SelectedItems entry with the same specId and returns true; it
        /// returns false only when a price rule from Setting rejects the input. Both the row
        /// stepper and the quantity popup's OnSubmit call it.
        /// </summary>
        private async Task<bool> InputQuantity(Dictionary<string, object?> item, decimal purPrice, decimal quantity, decimal giftQuantity, DateTime productionDate)
        {
            // When purPriceIsZero is "0", a zero price is refused only if quantity is above zero,
            // so a gift-only line with price 0, quantity 0 and gift 2 passes.
            if (Setting.purPriceIsZero == "0" && purPrice == 0 && quantity > 0)
            {
                await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]进价不能为0");
                StateHasChanged();
                return false;
            }

            // When purchasePriceTip is "1", a price above basePurPrice is refused for received
            // stock; e.g. base 5.00 and input 5.10 with quantity 3 fails, while the same price
            // with quantity 0 passes.
            if (Setting.purchasePriceTip == "1" && purPrice > item.GetValueOrDefault("basePurPrice").ToDecimal() && quantity > 0)
            {
                await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]采购进价不能大于商品档案进价");
                StateHasChanged();
                return false;
            }

            // purchaseSpec is the divisor handed to Divide4Fix when deriving qty.
            var multiplier = item.GetValueOrDefault("purchaseSpec").ToDecimal();
            var specId = item.GetValueOrDefault("specId").ToLong();
            // The entry is looked up again by specId; if none exists nothing is written, yet the
            // method still returns true.
            var item2 = SelectedItems.GetValueOrDefault(specId);
            if (item2 != null)
            {
                // A line stays while received plus gift is above zero; e.g. quantity 0 and gift 2
                // keeps it.
                if (quantity + giftQuantity > 0)
                {
                    // The cast below drops any fraction, so validDays 30.9 sets expiryTime 30 days
                    // after the production date.
                    var validDays = item.GetValueOrDefault("validDays").ToDecimal();
                    if (validDays > 0)
                    {
                        item2["productionDate"] = productionDate;
                        item2["expiryTime"] = productionDate.AddDays((int)validDays);
                    }
                    else
                    {
                        // Items without a positive validDays get Consts.NullDate for both dates,
                        // whatever production date was chosen.
                        item2["productionDate"] = Consts.NullDate;
                        item2["expiryTime"] = Consts.NullDate;
                    }

                    item2["receiveQuantity"] = quantity;
                    // qty is the received quantity divided by purchaseSpec through Divide4Fix and
                    // is what the row shows under the box-count label.
                    item2["qty"] = Divide4Fix(quantity, multiplier, 1);
                    item2["giftReceiveQuantity"] = giftQuantity;
                    item2["price"] = purPrice;
                    // amount covers the received quantity only; gift quantity is never priced.
                    item2["amount"] = Multiply2Fix(purPrice, quantity);

                    // The caller's item gets the same values; for lines taken from SelectedItems,
                    // item and item2 are one object and these writes repeat the ones above.
                    item["receiveQuantity"] = quantity;
                    item["qty"] = item2["qty"];
                    item["giftReceiveQuantity"] = giftQuantity;
                    item["price"] = purPrice;
                    item["amount"] = item2["amount"];
                    item["productionDate"] = item2["productionDate"];
                    item["expiryTime"] = item2["expiryTime"];
                }
                else
                {
                    // Both quantities at zero clear the line's values and remove it from
                    // SelectedItems and from the shown list, so Submit no longer sends it.
                    item["receiveQuantity"] = 0;
                    item["qty"] = 0;
                    item["giftReceiveQuantity"] = 0;
                    item.Remove("price");
                    item.Remove("productionDate");
                    item.Remove("expiryTime");

                    SelectedItems.Remove(specId);
                    this.SelectedItemsForShow.RemoveAll(o => o.GetValueOrDefault("specId").ToLong() == specId);
                }
            }
            StateHasChanged();

            return true;
        }

        /// <summary>
        /// Opens the quantity editor for one row unless the receipt is audited.
        /// </summary>
        private async Task ShowProductQuantityPopup(Dictionary<string, object?> item)
        {
            if (this.Ticket.status == (int)AuditStatusEnum.Audit)
            {
                return;
            }

            // The popup gets a deep clone, so edits inside it leave the live entry alone until
            // OnSubmit applies them.
            await OverlayCompService.ShowPopupAsync<PurchaseReceiptProductQuantityPopup>(new Dictionary<string, object?>
            {
                { nameof(PurchaseReceiptProductQuantityPopup.Current),  item.DeepCloneByEmit() },
                { nameof(PurchaseReceiptProductQuantityPopup.Setting), Setting },
                { nameof(PurchaseReceiptProductQuantityPopup.OnSubmit), new Func<Dictionary<string, object?>, decimal, decimal, decimal, DateTime, Task<bool>>(async (a, purPrice, quantity, giftQuantity, productionDate) =>
                    {
                        // OnSubmit resolves the live entry by the clone's specId and hands it to
                        // InputQuantity, whose bool result goes back to the popup; a line removed
                        // in the meantime yields an error and false.
                        var item2 = SelectedItems.GetValueOrDefault(a.GetValueOrDefault("specId").ToLong());
                        if (item2 == null)
                        {
                            await ShowError("找不到商品记录");
                            return false;
                        }

                        return await InputQuantity(item2, purPrice, quantity, giftQuantity, productionDate);
                    })
                }
            });
        }

        /// <summary>
        /// Saves the header and the current SelectedItems values; the returned ticket is held in a
        /// local so the success callback can use its ticketNo and ticketId.
        /// </summary>
        private async Task Submit()
        {
            BaseTicketVModel? ticket = null;

            await InvokeInLoading(async () =>
            {
                // Ticket is passed as its PurchaseReceiptVModel type together with a snapshot list
                // of the line dictionaries.
                ticket = await PurchaseReceiptService.PurchaseReceiptSubmit((PurchaseReceiptVModel)Ticket, SelectedItems.Values.ToList());
            }, async () =>
            {
                // No follow-up runs when the save returned null.
                if(ticket !=null)
                {
                    // After the save message, one callback audits the saved ticket by the id the
                    // save returned and then navigates back; the other callback is GoBack.
                    await InvokeAfterTicketSuccess("采购入库单保存成功", ticket.ticketNo!, async () =>
                    {
                        await InvokeInLoading(async () =>
                        {
                            await PurchaseReceiptService.PurchaseReceiptAudit(ticket.ticketId);
                        }, async () =>
                        {
                            await ShowInfo("审核成功");

                            await GoBack();
                        }, "", "", DialogType.CommonConfirm, null, true, false);
                    }, GoBack);
                }
            });
        }

        /// <summary>
        /// Deletes by the route's TicketId; the delete question and DialogType.Warn are passed to
        /// InvokeInLoading, and on success it shows a message and navigates back.
        /// </summary>
        private async Task Delete()
        {
            await InvokeInLoading(async () =>
            {
                await PurchaseReceiptService.PurchaseReceiptDelete(TicketId);
            }, async () =>
            {
                await ShowInfo("删除成功");

                await GoBack();
            }, "是否确定删除该单据？", "", DialogType.Warn);
        }

        /// <summary>
        /// Audits by TicketId without saving first, so line edits not yet sent by Submit are not
        /// part of this request.
        /// </summary>
        private async Task Audit()
        {
            await InvokeInLoading(async () =>
            {
                await PurchaseReceiptService.PurchaseReceiptAudit(TicketId);
            }, async () =>
            {
                await ShowInfo("审核成功");

                await GoBack();
            }, "是否确定审核？");
        }

        /// <summary>
        /// The render tree is built by hand: each sequence number is a constant for its position so
        /// Blazor can diff renders, and numbers must stay unique and unchanged within one builder;
        /// each RenderFragment below restarts at 0 because it runs on its own builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "b-od-page b-od-page--purchase");
            __builder.AddAttribute(2, CssScope);

            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "b-od-page__header");
            __builder.AddAttribute(5, CssScope);
            __builder.OpenComponent<NavBarComp>(6);
            __builder.AddComponentParameter(7, "Class", "b-od-page__navbar");
            __builder.AddComponentParameter(8, "Title", "采购入库详情");
            __builder.AddComponentParameter(9, "BackUrl", "purchase/receipt/list");
            // Stores the rendered NavBarComp in RefNavBarComp once it exists.
            __builder.AddComponentReferenceCapture(10, value => RefNavBarComp = (NavBarComp)value);
            __builder.CloseComponent();
            __builder.CloseElement();

            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "b-od-page__content");
            __builder.AddAttribute(13, CssScope);

            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "b-oi-card");
            __builder.AddAttribute(16, CssScope);
            __builder.OpenElement(17, "ul");
            __builder.AddAttribute(18, "class", "b-oi-card__list");
            __builder.AddAttribute(19, CssScope);
            __builder.AddContent(20, FormItem("入库单号", Ticket.no, "b-oi-card__value--bold"));
            __builder.AddContent(21, FormItem("收货仓库", Ticket.warehouseName));
            __builder.AddContent(22, FormItem("供应商", Ticket.supplierName));
            __builder.AddContent(23, FormItem("引用单号", Ticket.purchaseOrderNo));

            // NotAudit maps to the danger class, Audit to the success class, any other status to
            // no extra class.
            var auditClass = Ticket.status switch
            {
                (int)AuditStatusEnum.NotAudit => "b-oi-card__value--danger",
                (int)AuditStatusEnum.Audit => "b-oi-card__value--success",
                _ => ""
            };
            __builder.AddContent(24, FormItem("审核状态", BusinessDefData.GetAuditStatusName(Ticket.status), auditClass));

            // refStatus 1, 2 and 3 map to the pending, partial and all classes; other values get
            // none.
            var refClass = Ticket.refStatus switch
            {
                1 => "b-oi-card__value--pi-pending",
                2 => "b-oi-card__value--pi-partial",
                3 => "b-oi-card__value--pi-all",
                _ => ""
            };
            __builder.AddContent(25, FormItem("单据状态", BusinessDefData.GetRefStatusNameForReturn(Ticket.refStatus), refClass));
            __builder.AddContent(26, FormItem("备注", Ticket.description));
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.OpenComponent<SearchComp>(27);
            __builder.AddComponentParameter(28, "Class", "b-od-page__search");
            __builder.AddComponentParameter(29, "Icon", TextInputIcon.Search);
            __builder.AddComponentParameter(30, "Placeholder", "商品名称、条码、助记码");
            // RightFragment supplies the continue-selecting button only when lines may be added.
            __builder.AddComponentParameter(31, "RightFragment", RightFragment());
            __builder.AddComponentParameter(32, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
            __builder.AddComponentParameter(33, "ShowScan", true);
            __builder.CloseComponent();

            __builder.OpenElement(34, "div");
            __builder.AddAttribute(35, "class", "b-od-page__product-card");
            __builder.AddAttribute(36, CssScope);
            __builder.OpenComponent<ListComp<Dictionary<string, object?>>>(37);
            // Bound to SelectedItemsForShow; Query may replace that list object, so the current
            // one is read again on each render.
            __builder.AddComponentParameter(38, "Data", SelectedItemsForShow);
            __builder.AddComponentParameter(39, "Class", "b-od-page__product-list");
            __builder.AddComponentParameter(40, "ItemClass", "b-product-item b-product-item--purchase-detail");
            // Tapping or changing a row opens the quantity popup for that row.
            __builder.AddComponentParameter(41, "OnChangedItem", new Func<Dictionary<string, object?>, Task>(item => ShowProductQuantityPopup(item)));
            __builder.AddAttribute(42, "ItemTemplate", (RenderFragment<Dictionary<string, object?>>)(item => __builder2 =>
            {
                __builder2.OpenComponent<ListItemTemplate<Dictionary<string, object?>>>(43);
                __builder2.AddComponentParameter(44, "Item", item);
                __builder2.AddAttribute(45, "ChildContent", ProductItemContent(item));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.OpenElement(46, "div");
            __builder.AddAttribute(47, "class", "b-od-page__footer");
            __builder.AddAttribute(48, "style", "box-shadow: none;");
            __builder.AddAttribute(49, CssScope);
            // Footer content needs a loaded ticket; the default model's id 0 leaves the footer
            // empty.
            if (Ticket.id > 0)
            {
                // Unaudited receipts get the summary plus Delete, Save (Submit) and Audit buttons;
                // any other status gets the read-only summary.
                if (Ticket.status == (int)AuditStatusEnum.NotAudit)
                {
                    __builder.AddContent(50, SummaryWithButton);
                    __builder.OpenElement(51, "div");
                    __builder.AddAttribute(52, "class", "m-action-bar b-od-page__action-bar");
                    __builder.AddAttribute(53, CssScope);

                    __builder.OpenElement(54, "button");
                    __builder.AddAttribute(55, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                    __builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Delete));
                    __builder.AddAttribute(57, CssScope);
                    __builder.AddMarkupContent(58, "删除");
                    __builder.CloseElement();

                    __builder.OpenElement(59, "button");
                    __builder.AddAttribute(60, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                    __builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                    __builder.AddAttribute(62, CssScope);
                    __builder.AddMarkupContent(63, "保存");
                    __builder.CloseElement();

                    __builder.OpenElement(64, "button");
                    __builder.AddAttribute(65, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                    __builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Audit));
                    __builder.AddAttribute(67, CssScope);
                    __builder.AddMarkupContent(68, "审核");
                    __builder.CloseElement();

                    __builder.CloseElement();
                }
                else
                {
                    __builder.AddContent(69, SummaryWithNoButton);
                }
            }
            __builder.CloseElement();

            __builder.CloseElement();
        }

        /// <summary>
        /// Builds one row's body; audited receipts show count and unit as text, unaudited ones show
        /// a stepper instead.
        /// </summary>
        private RenderFragment ProductItemContent(Dictionary<string, object?> item)
        {
            return __builder3 =>
            {
                __builder3.OpenElement(0, "div");
                __builder3.AddAttribute(1, "class", "b-product-item__thumb");
                __builder3.AddAttribute(2, CssScope);
                __builder3.OpenElement(3, "div");
                __builder3.AddAttribute(4, "class", "b-product-item__image");
                __builder3.AddAttribute(5, CssScope);
                __builder3.OpenComponent<ImgComp>(6);
                __builder3.AddComponentParameter(7, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
                __builder3.AddComponentParameter(8, "ImgDefUrl", "/images/empty/product_image_empty.png");
                __builder3.AddComponentParameter(9, "Alt", "");
                __builder3.CloseComponent();
                __builder3.CloseElement();
                __builder3.OpenElement(10, "div");
                __builder3.AddAttribute(11, "class", "b-product-item__stock");
                __builder3.AddAttribute(12, CssScope);
                __builder3.AddMarkupContent(13, "库存 ");
                // Warehouse stock is shown rounded by Retain4Fix.
                __builder3.AddContent(14, item.GetValueOrDefault("warehouseStock").ToDecimal().Retain4Fix());
                __builder3.CloseElement();
                __builder3.CloseElement();

                __builder3.OpenElement(15, "div");
                __builder3.AddAttribute(16, "class", "b-product-item__content");
                __builder3.AddAttribute(17, CssScope);

                __builder3.OpenElement(18, "div");
                __builder3.AddAttribute(19, "class", "d-flex align-center");
                __builder3.AddAttribute(20, CssScope);
                __builder3.OpenElement(21, "div");
                __builder3.AddAttribute(22, "class", "b-product-item__name");
                __builder3.AddAttribute(23, CssScope);
                __builder3.AddContent(24, item.GetValueOrDefault("productName"));
                __builder3.CloseElement();
                // Received count is shown as plain text only for audited receipts.
                if (Ticket.status == (int)AuditStatusEnum.Audit)
                {
                    __builder3.OpenElement(25, "div");
                    __builder3.AddAttribute(26, "class", "b-product-item__count");
                    __builder3.AddAttribute(27, CssScope);
                    __builder3.AddContent(28, item.GetValueOrDefault("receiveQuantity").ToDecimal().Retain4Fix());
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();

                __builder3.OpenElement(29, "div");
                __builder3.AddAttribute(30, "class", "d-flex align-center");
                __builder3.AddAttribute(31, CssScope);
                __builder3.OpenElement(32, "div");
                __builder3.AddAttribute(33, "class", "b-product-item__barcode");
                __builder3.AddAttribute(34, CssScope);
                __builder3.AddContent(35, item.GetValueOrDefault("productNo"));
                __builder3.CloseElement();
                if (Ticket.status == (int)AuditStatusEnum.Audit)
                {
                    __builder3.OpenElement(36, "div");
                    __builder3.AddAttribute(37, "class", "b-product-item__unit-field");
                    __builder3.AddAttribute(38, CssScope);
                    __builder3.AddMarkupContent(39, "<label b-6dw7g44l06>单位：</label>");
                    __builder3.OpenElement(40, "span");
                    __builder3.AddAttribute(41, CssScope);
                    __builder3.AddContent(42, item.GetValueOrDefault("unitName"));
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                __builder3.OpenElement(43, "div");
                __builder3.AddAttribute(44, "class", "b-product-item__spec-field");
                __builder3.AddAttribute(45, CssScope);
                __builder3.AddMarkupContent(46, "<label b-6dw7g44l06>规格：</label>");
                __builder3.OpenElement(47, "span");
                __builder3.AddAttribute(48, CssScope);
                __builder3.AddContent(49, item.GetValueOrDefault("specName"));
                __builder3.CloseElement();
                __builder3.CloseElement();
                __builder3.CloseElement();

                __builder3.OpenElement(50, "div");
                __builder3.AddAttribute(51, "class", "d-flex align-center mt-auto");
                __builder3.AddAttribute(52, CssScope);
                // Price and amount appear only when the user may view purchase prices.
                if (CanViewPrice(PriceType.Purchase))
                {
                    __builder3.OpenElement(53, "div");
                    __builder3.AddAttribute(54, "class", "b-product-item__price-field");
                    __builder3.AddAttribute(55, CssScope);
                    __builder3.AddMarkupContent(56, "<label b-6dw7g44l06>进价</label>");
                    __builder3.OpenElement(57, "span");
                    __builder3.AddAttribute(58, CssScope);
                    __builder3.AddContent(59, item.GetValueOrDefault("price").ToDecimal().Retain4Fix());
                    __builder3.CloseElement();
                    __builder3.CloseElement();

                    __builder3.OpenElement(60, "div");
                    __builder3.AddAttribute(61, "class", "b-product-item__amount-field");
                    __builder3.AddAttribute(62, CssScope);
                    __builder3.AddMarkupContent(63, "<label b-6dw7g44l06>金额</label>");
                    __builder3.OpenElement(64, "span");
                    __builder3.AddAttribute(65, CssScope);
                    // Amount is shown through Retain2Fix while quantities and price use
                    // Retain4Fix.
                    __builder3.AddContent(66, item.GetValueOrDefault("amount").ToDecimal().Retain2Fix());
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();

                __builder3.OpenElement(67, "div");
                __builder3.AddAttribute(68, "class", "d-flex align-center");
                __builder3.AddAttribute(69, "style", "margin-top: 0.5rem;");
                __builder3.AddAttribute(70, CssScope);
                __builder3.OpenElement(71, "div");
                __builder3.AddAttribute(72, "class", "b-product-item__qty-field");
                __builder3.AddAttribute(73, CssScope);
                __builder3.AddMarkupContent(74, "<label b-6dw7g44l06>箱数</label>");
                __builder3.OpenElement(75, "span");
                __builder3.AddAttribute(76, CssScope);
                __builder3.AddContent(77, item.GetValueOrDefault("qty").ToDecimal().Retain4Fix());
                __builder3.CloseElement();
                __builder3.CloseElement();

                __builder3.OpenElement(78, "div");
                __builder3.AddAttribute(79, "class", "b-product-item__gift-field");
                __builder3.AddAttribute(80, CssScope);
                __builder3.AddMarkupContent(81, "<label b-6dw7g44l06>赠送</label>");
                __builder3.OpenElement(82, "span");
                __builder3.AddAttribute(83, CssScope);
                __builder3.AddContent(84, item.GetValueOrDefault("giftReceiveQuantity").ToDecimal().Retain4Fix());
                __builder3.CloseElement();
                __builder3.CloseElement();

                if (Ticket.status == (int)AuditStatusEnum.NotAudit)
                {
                    __builder3.OpenComponent<StepperComp>(85);
                    __builder3.AddComponentParameter(86, "Class", "b-product-item__stepper");
                    // The stepper is disabled unless Setting allows changing received quantities.
                    __builder3.AddComponentParameter(87, "Disabled", !Setting.CanModifyReceiptQuantity);
                    __builder3.AddComponentParameter(88, "Format", NumberInputFormat.Decimal4);
                    // Min 0 keeps values non-negative; 0 together with zero gift is what removes
                    // the row.
                    __builder3.AddComponentParameter(89, "Min", (decimal?)0m);
                    __builder3.AddComponentParameter(90, "Value", item.GetValueOrDefault("receiveQuantity").ToDecimal());
                    __builder3.AddComponentParameter(91, "OnValueChanged", new Func<decimal, Task>(async val =>
                    {
                        // Passes the row's current price, gift and production date so only the
                        // received quantity changes; a value of 0 with gift 0 removes the row from
                        // the list.
                        await InputQuantity(item, item.GetValueOrDefault("price").ToDecimal(), val, item.GetValueOrDefault("giftReceiveQuantity").ToDecimal(), GetProductionDate(item));
                    }));
                    __builder3.CloseComponent();

                    __builder3.OpenElement(92, "div");
                    __builder3.AddAttribute(93, "class", "b-product-item__unit");
                    __builder3.AddAttribute(94, CssScope);
                    __builder3.AddContent(95, item.GetValueOrDefault("unitName"));
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();

                __builder3.CloseElement();
            };
        }

        /// <summary>
        /// Offers the continue-selecting button only when status is 0 and Setting allows changing
        /// receipt items.
        /// </summary>
        private RenderFragment RightFragment()
        {
            if (Ticket.status == 0 && Setting.CanModifyReceiptItem)
            {
                return __builder2 =>
                {
                    __builder2.OpenElement(0, "button");
                    __builder2.AddAttribute(1, "class", "b-od-page__edit-btn");
                    __builder2.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
                    __builder2.AddAttribute(3, CssScope);
                    __builder2.AddMarkupContent(4, "继续选货");
                    __builder2.CloseElement();
                };
            }

            // Otherwise no fragment is returned.
            return null!;
        }

        /// <summary>
        /// className is appended after "b-oi-card__value ", so the default empty value leaves only
        /// the base class plus a trailing space.
        /// </summary>
        private RenderFragment FormItem(string title, string value, string className = "")
        {
            return __builder2 =>
            {
                __builder2.OpenElement(0, "li");
                __builder2.AddAttribute(1, "class", "b-oi-card__item");
                __builder2.AddAttribute(2, CssScope);
                __builder2.OpenElement(3, "div");
                __builder2.AddAttribute(4, "class", "b-oi-card__label");
                __builder2.AddAttribute(5, CssScope);
                __builder2.AddContent(6, title);
                __builder2.CloseElement();
                __builder2.OpenElement(7, "div");
                __builder2.AddAttribute(8, "class", "b-oi-card__value " + className);
                __builder2.AddAttribute(9, CssScope);
                __builder2.AddContent(10, value);
                __builder2.CloseElement();
                __builder2.CloseElement();
            };
        }

        /// <summary>
        /// Summary for editable receipts, recomputed from SelectedItems on each render.
        /// </summary>
        private RenderFragment SummaryWithButton
        {
            get
            {
                return __builder2 =>
                {
                    __builder2.OpenElement(0, "div");
                    __builder2.AddAttribute(1, "class", "m-prompt");
                    __builder2.AddAttribute(2, CssScope);
                    __builder2.AddMarkupContent(3, "<span class=\"m-prompt__text\" b-6dw7g44l06>合计数量</span>");
                    __builder2.OpenElement(4, "span");
                    __builder2.AddAttribute(5, "class", "m-prompt__count");
                    __builder2.AddAttribute(6, CssScope);
                    // Counts received plus gift; e.g. lines with (4, 1) and (2, 0) give 7.
                    __builder2.AddContent(7, SelectedItems.Values.Sum(o => o.GetValueOrDefault("receiveQuantity").ToDecimal() + o.GetValueOrDefault("giftReceiveQuantity").ToDecimal()).Retain4Fix());
                    __builder2.CloseElement();
                    if (CanViewPrice(PriceType.Purchase))
                    {
                        __builder2.AddMarkupContent(8, "<span class=\"m-prompt__text\" b-6dw7g44l06>，金额</span>");
                        __builder2.OpenElement(9, "span");
                        __builder2.AddAttribute(10, "class", "m-prompt__amount");
                        __builder2.AddAttribute(11, CssScope);
                        // Amount is recomputed per line as Multiply2Fix(price, receiveQuantity)
                        // rather than read from the stored amount, so gifts stay excluded; e.g.
                        // price 2.5 and quantity 4 adds 10.
                        __builder2.AddContent(12, SelectedItems.Values.Sum(o => Multiply2Fix(o.GetValueOrDefault("price").ToDecimal(), o.GetValueOrDefault("receiveQuantity").ToDecimal())));
                        __builder2.CloseElement();
                    }
                    __builder2.CloseElement();
                };
            }
        }

        /// <summary>
        /// Read-only variant with the same two figures, laid out with the total-bar classes.
        /// </summary>
        private RenderFragment SummaryWithNoButton
        {
            get
            {
                return __builder2 =>
                {
                    __builder2.OpenElement(0, "div");
                    __builder2.AddAttribute(1, "class", "m-total-bar b-od-page__total-bar");
                    __builder2.AddAttribute(2, CssScope);
                    __builder2.OpenElement(3, "div");
                    __builder2.AddAttribute(4, "class", "m-total-bar__total");
                    __builder2.AddAttribute(5, CssScope);
                    __builder2.AddMarkupContent(6, "<span class=\"m-total-bar__text\" b-6dw7g44l06>合计数量</span>");
                    __builder2.OpenElement(7, "span");
                    __builder2.AddAttribute(8, "class", "m-total-bar__count");
                    __builder2.AddAttribute(9, CssScope);
                    __builder2.AddContent(10, SelectedItems.Values.Sum(o => o.GetValueOrDefault("receiveQuantity").ToDecimal() + o.GetValueOrDefault("giftReceiveQuantity").ToDecimal()).Retain4Fix());
                    __builder2.CloseElement();
                    if (CanViewPrice(PriceType.Purchase))
                    {
                        __builder2.AddMarkupContent(11, "<span class=\"m-total-bar__text\" b-6dw7g44l06>，金额</span>");
                        __builder2.OpenElement(12, "span");
                        __builder2.AddAttribute(13, "class", "m-total-bar__amount");
                        __builder2.AddAttribute(14, CssScope);
                        __builder2.AddContent(15, SelectedItems.Values.Sum(o => Multiply2Fix(o.GetValueOrDefault("price").ToDecimal(), o.GetValueOrDefault("receiveQuantity").ToDecimal())));
                        __builder2.CloseElement();
                    }
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                };
            }
        }
    }
}
