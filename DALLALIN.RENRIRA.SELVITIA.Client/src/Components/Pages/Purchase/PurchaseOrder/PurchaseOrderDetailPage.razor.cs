/*
 * Shows one purchase order with its product lines. When the order is still unaudited, it also lets
 * the user change line quantities, add products, save, audit or delete it. OnInitializedAsync
 * loads the header and the lines, and turns each line into a dictionary keyed by specId in
 * SelectedItems. SelectedItemsForShow is the filtered view the list renders; it holds the same
 * dictionary objects, so edits made through the list reach SelectedItems directly. Quantity edits
 * from the stepper and from the popup both end in InputQuantity. The footer totals and the submit
 * call always read SelectedItems, never the filtered view.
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

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder
{
    /// <summary>
    /// Routed page for one order, picked by the ticketId route value. The page switches between
    /// edit and read-only rendering based on Ticket.status: 0 allows editing, 1 shows a read-only
    /// view.
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/purchase/order/detail/{ticketId:long}")]
    public class PurchaseOrderDetailPage : BasePage
    {
        /// <summary>
        /// Does the load, save, audit, stop and delete calls for the order, plus the purchase
        /// settings lookup.
        /// </summary>
        [Inject]
        private PurchaseOrderService PurchaseOrderService { get; set; }

        /// <summary>
        /// Starts as an empty model so BuildRenderTree can read its members before loading ends;
        /// its id is then presumably not above zero, which hides the footer actions.
        /// </summary>
        private PurchaseOrderExtendVModel Ticket { get; set; } = new PurchaseOrderExtendVModel();

        /// <summary>
        /// The order's lines keyed by specId, at most one line per spec. Rows removed here leave
        /// the totals and the submitted list. The same instance is handed to the product-selection
        /// overlay, which can change it.
        /// </summary>
        private Dictionary<long, Dictionary<string, object?>> SelectedItems = new Dictionary<long, Dictionary<string, object?>>();

        /// <summary>
        /// The rows currently listed. Query either refills it in place or replaces it with a new
        /// filtered list.
        /// </summary>
        private List<Dictionary<string, object?>> SelectedItemsForShow {  get; set; } = new List<Dictionary<string, object?>>();

        /// <summary>
        /// Loaded only when the order status is 0. InputQuantity reads its purPriceIsZero and
        /// purchasePriceTip flags.
        /// </summary>
        private PurchaseSettingVModel Setting { get; set; }

        /// <summary>
        /// Last text sent from the search box. Null or empty means no filter.
        /// </summary>
        private string? Keyword { get; set; }

        /// <summary>
        /// 单据ID
        /// </summary>
        [Parameter, EditorRequired]
        public long TicketId { get; set; }

        /// <summary>
        /// InvokeInLoading's result sets IsLoadSuccess, so a failed fetch is recorded on the page
        /// instead of leaving a half-filled state.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            IsLoadSuccess = await InvokeInLoading(async () =>
            {
                // One call returns both the header (ticket) and its lines (details).
                var ticket = await PurchaseOrderService.PurchaseOrderFullGet(TicketId);
                Ticket = ticket.ticket;
                // Copies the typed detail models into plain dictionaries. The rest of the page
                // reads and writes line fields by key name, such as "quantity", "price" and "qty".
                var details = ObjectCopyUtil.CopyFrom<List<PurchaseOrderDetailExtendVModel>, List<Dictionary<string, object>>>(ticket.details);
                // Groups by specId and keeps only the first row of each group. Two lines with the
                // same specId become one entry, and the later line is dropped.
                SelectedItems = details.GroupBy(o => (o.GetValueOrDefault("specId")).ToLong()).ToDictionary(g => g.Key, g => g.FirstOrDefault()!);
                // Adds the same dictionary objects, not copies. A change to a shown row is
                // therefore also a change to its SelectedItems entry.
                SelectedItemsForShow.AddRange(SelectedItems.Values);
                // Settings are fetched only for an unaudited order, the only status in which the
                // stepper and the add-products button are rendered.
                if (Ticket.status == 0)
                {
                    Setting = await PurchaseOrderService.PurchaseSetting();
                }
            });
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Keeps the submitted text so that later calls to Query, such as after SelectProduct,
        /// apply the same filter again.
        /// </summary>
        private Task Search(string value)
        {
            Keyword = value;
            return Query();
        }

        /// <summary>
        /// Rebuilds SelectedItemsForShow from SelectedItems. Lines added or removed since the last
        /// build then show up or disappear.
        /// </summary>
        private Task Query()
        {
            // With no keyword, the list is refilled in place with every current line.
            if (Keyword.IsNullOrEmpty())
            {
                SelectedItemsForShow.Clear();
                SelectedItemsForShow.AddRange(SelectedItems.Values);
            }
            else
            {
                // Keeps a line when its productNo, subNo or productName contains the keyword as a
                // substring. For example, keyword "A1" matches productNo "XA12".
                SelectedItemsForShow = SelectedItems.Values
                    .Where(o => (o.GetValueOrDefault("productNo")).ToStr().Contains(Keyword!) 
                    || (o.GetValueOrDefault("subNo")).ToStr().Contains(Keyword!) || o.GetValueOrDefault("productName").ToStr().Contains(Keyword!))
                    .ToList();
            }
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Checks a new price and quantity against the purchase settings, then writes them into the
        /// line's dictionary. Returns false when a check fails so the caller can react. Quantity 0
        /// or less removes the line from SelectedItems.
        /// </summary>
        private async Task<bool> InputQuantity(Dictionary<string, object?> item, decimal purPrice, decimal quantity)
        {
            // Blocks a zero price only when the quantity is positive. Price 0 with quantity 5
            // fails, while price 0 with quantity 0 passes and goes on to remove the line.
            if(Setting.purPriceIsZero=="0" && purPrice == 0 && quantity > 0)
            {
                await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]进价不能为0");
                StateHasChanged();
                return false;
            }
            // When purchasePriceTip is "1", a price above the product's basePurPrice is rejected.
            // For example, 12.5 against a base of 12 fails, but only when the quantity is
            // positive.
            bool showTips = Setting.purchasePriceTip == "1";
            if (showTips && purPrice > item.GetValueOrDefault("basePurPrice").ToDecimal() && quantity > 0)
            {
                await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]采购进价不能大于商品档案进价");
                StateHasChanged();
                return false;
            }
            // purchaseSpec is the divisor for the 箱数 (qty) field shown under each line.
            var purchaseSpec = item.GetValueOrDefault("purchaseSpec").ToDecimal();
            // The dictionary for this spec is looked up again in SelectedItems. If the spec is not
            // there, nothing is written, yet the method still returns true.
            long specId = item.GetValueOrDefault(nameof(specId)).ToLong();
            var detail = SelectedItems.GetValueOrDefault(specId);
            // From both callers, item is in practice the same object as detail: the stepper's rows
            // and the popup's looked-up detail both come from SelectedItems. The writes to item
            // then repeat the writes to detail.
            if (detail != null)
            {
                if (quantity > 0)
                {
                    detail[nameof(quantity)] = quantity;
                    // qty is the box count derived from quantity and purchaseSpec. amount is price
                    // times quantity, which the list shows with two decimals.
                    detail["qty"] = Divide4Fix(quantity, purchaseSpec);
                    detail["price"] = purPrice;
                    detail["amount"] = Multiply2Fix(purPrice, quantity);

                    item[nameof(quantity)] = quantity;
                    item["qty"] = detail["qty"];
                    item["price"] = purPrice;
                    item["amount"] = detail["amount"];
                }
                else
                {
                    // The row keeps its other fields and stays in SelectedItemsForShow until the
                    // next Query. It is removed from SelectedItems, so totals and the submitted
                    // list no longer include it.
                    item[nameof(quantity)] = 0;
                    item["qty"] = 0;
                    item.Remove("price");
                    SelectedItems.Remove(specId);
                }
            }
            StateHasChanged();
            return true;
        }

        /// <summary>
        /// Opens the overlay with the live SelectedItems, so products picked there go straight into
        /// the order's line set. The call is awaited until the overlay closes.
        /// </summary>
        private async Task SelectProduct()
        {
            await OverlayCompService.ShowPopupAsync<PurchaseOrderProductListOverlayPage, bool>(new Dictionary<string, object?>
            {
                { nameof(Ticket), Ticket },
                { nameof(Setting), Setting },
                { nameof(SelectedItems), SelectedItems },
            });
            // Rebuilds the shown list so that lines added or removed in the overlay appear, with
            // the current keyword still applied.
            await Query();
        }

        /// <summary>
        /// Opens the quantity popup for a list row. Only an audited order (status 1) is blocked
        /// here.
        /// </summary>
        private async Task ShowProductQuantityPopup(Dictionary<string, object?> item)
        {
            if (Ticket.status == 1)
            {
                return;
            }
            // The popup edits a deep clone of the row, so its changes do not reach the list until
            // OnSubmit succeeds.
            await OverlayCompService.ShowPopupAsync<PurchaseOrderProductQuantityPopup>(new Dictionary<string, object?>
            {
                { nameof(PurchaseOrderProductQuantityPopup.Current), ObjectCopyUtil.DeepCloneByEmit(item) },
                { nameof(PurchaseOrderProductQuantityPopup.OnSubmit), new Func<Dictionary<string, object?>, decimal, decimal, Task<bool>>(async (Dictionary<string, object?> current, decimal purPrice, decimal quantity) =>
                    {
                        // The clone is matched back to the live line by specId. A line removed in
                        // the meantime yields an error and false.
                        var detail = SelectedItems.GetValueOrDefault(current.GetValueOrDefault("specId").ToLong());
                        if (detail == null)
                        {
                            await ShowError("找不到商品记录");
                            return false;
                        }
                        // Returns InputQuantity's result to the popup: false when a price rule
                        // rejected the values, true otherwise.
                        return await InputQuantity(detail,  purPrice, quantity);
                    }) }
            });
        }

        /// <summary>
        /// Deletes the order by TicketId after a warning confirmation. On success it shows a notice
        /// and navigates back.
        /// </summary>
        private async Task Delete()
        {
            await InvokeInLoading(async () =>
            {
                await PurchaseOrderService.PurchaseOrderDelete(TicketId);
            }, async () =>
            {
                await ShowInfo("删除成功");
                await GoBack();
            }, "是否确定删除该单据？", "", DialogType.Warn);
        }

        /// <summary>
        /// Stops the order, which the footer offers only for audited orders whose refStatus is 1 or
        /// 2. On success it navigates back.
        /// </summary>
        private async Task Stop()
        {
            await InvokeInLoading(async () =>
            {
                await PurchaseOrderService.PurchaseOrderStop(TicketId);
            }, async () =>
            {
                await ShowInfo("终止成功");
                await GoBack();
            }, "是否确定终止该单据？", "", DialogType.Warn);
        }

        /// <summary>
        /// Audits the saved order by TicketId. Unsaved edits in SelectedItems are not sent by this
        /// call.
        /// </summary>
        private async Task Audit()
        {
            await InvokeInLoading(async () =>
            {
                await PurchaseOrderService.PurchaseOrderAudit(TicketId);
            }, async () =>
            {
                await ShowInfo("审核成功");
                await GoBack();
            }, "是否确定审核？", "", DialogType.CommonConfirm);
        }

        /// <summary>
        /// Saves the header with the current line set. If the save returns a ticket, it offers to
        /// audit that returned ticket or to go back.
        /// </summary>
        private async Task Submit()
        {
            // Declared outside the lambdas so the success callback can read what the save call
            // assigned.
            BaseTicketVModel? ticket = null;
            await InvokeInLoading(async () =>
            {
                // Sends only the lines still in SelectedItems; lines whose quantity was set to 0
                // have already been removed.
                ticket = await PurchaseOrderService.PurchaseOrderSubmit(Ticket, SelectedItems.Values.ToList());
            }, async () =>
            {
                // With no ticket returned, the save completes without any follow-up prompt.
                if (ticket != null)
                {
                    // The first action audits the ticket the save returned; GoBack is passed as
                    // the alternative.
                    await InvokeAfterTicketSuccess("采购订单保存成功", ticket.ticketNo,async () =>
                    {
                        await InvokeInLoading(async () =>
                        {
                            // Uses the returned ticketId rather than the route's TicketId.
                            await PurchaseOrderService.PurchaseOrderAudit(ticket.ticketId);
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
        /// Builds the page by hand with RenderTreeBuilder. Each sequence number must stay fixed to
        /// its place in the code so that Blazor's diffing lines up elements across renders; numbers
        /// are not reused within one builder scope.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-od-page b-od-page--purchase");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "b-od-page__header");
            builder.OpenComponent<NavBarComp>(4);
            builder.AddComponentParameter(5, "Class", "b-od-page__navbar");
            builder.AddComponentParameter(6, "Title", "采购订单详情");
            builder.AddComponentParameter(7, "BackUrl", "purchase/order/list");
            builder.AddComponentReferenceCapture(8, value => RefNavBarComp = (NavBarComp)value);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "b-od-page__content");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "b-oi-card");
            builder.OpenElement(13, "ul");
            builder.AddAttribute(14, "class", "b-oi-card__list");
            // The header card lists order number, warehouse, supplier, audit status, receive
            // status and remark, each through FormItem.
            builder.AddContent(15, FormItem("采购单号", Ticket.no, "b-oi-card__value--bold"));
            builder.AddContent(16, FormItem("订货仓库", Ticket.warehouseName, ""));
            builder.AddContent(17, FormItem("供应商", Ticket.supplierName, ""));
            // Audit status 0 uses the danger style and 1 the success style; any other value gets
            // no extra class.
            builder.AddContent(18, FormItem("审核状态", BusinessDefData.GetAuditStatusName(Ticket.status), Ticket.status switch
            {
                0 => "b-oi-card__value--danger",
                1 => "b-oi-card__value--success",
                _ => "",
            }));
            // refStatus 1 to 4 each get their own style. Status 2, for example, yields
            // "b-oi-card__value--po-partial".
            builder.AddContent(19, FormItem("单据状态", BusinessDefData.GetRefStatusNameForReceive(Ticket.refStatus), Ticket.refStatus switch
            {
                1 => "b-oi-card__value--po-pending",
                2 => "b-oi-card__value--po-partial",
                3 => "b-oi-card__value--po-all",
                4 => "b-oi-card__value--po-end",
                _ => "",
            }));
            builder.AddContent(20, FormItem("备注", Ticket.description, ""));
            builder.CloseElement();
            builder.CloseElement();

            // The search box calls Search on submit. Its right slot holds the add-products button
            // only for unaudited orders.
            builder.OpenComponent<SearchComp>(21);
            builder.AddComponentParameter(22, "Class", "b-od-page__search");
            builder.AddComponentParameter(23, "Icon", TextInputIcon.Search);
            builder.AddComponentParameter(24, "Placeholder", "商品名称、条码、助记码");
            builder.AddComponentParameter(25, "RightFragment", RightFragment());
            builder.AddComponentParameter(26, "ShowScan", true);
            builder.AddComponentParameter(27, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
            builder.CloseComponent();

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "b-od-page__product-card");
            builder.OpenComponent<ListComp<Dictionary<string, object?>>>(30);
            // The list always renders SelectedItemsForShow, so the filter decides which rows
            // appear but not the totals.
            builder.AddComponentParameter(31, "Data", SelectedItemsForShow);
            builder.AddComponentParameter(32, "Class", "b-od-page__product-list");
            builder.AddComponentParameter(33, "ItemClass", "b-product-item b-product-item--purchase-detail");
            // Tapping a row opens the quantity popup, which itself returns early for audited
            // orders.
            builder.AddComponentParameter(34, "OnChangedItem", new Func<Dictionary<string, object?>, Task>(item => ShowProductQuantityPopup(item)));
            // Each row's template closes over that row's dictionary, so the stepper callback below
            // writes to the exact object shown.
            builder.AddComponentParameter(35, "ItemTemplate", (RenderFragment<Dictionary<string, object?>>)(item => itemBuilder =>
            {
                itemBuilder.OpenComponent<ListItemTemplate<Dictionary<string, object?>>>(36);
                itemBuilder.AddComponentParameter(37, "Item", item);
                itemBuilder.AddComponentParameter(38, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenElement(39, "div");
                    content.AddAttribute(40, "class", "b-product-item__thumb");
                    content.OpenElement(41, "div");
                    content.AddAttribute(42, "class", "b-product-item__image");
                    content.OpenComponent<ImgComp>(43);
                    content.AddComponentParameter(44, "ImgUrl", item.GetValueOrDefault("storageAddress").ToStr());
                    content.AddComponentParameter(45, "ImgDefUrl", "/images/empty/product_image_empty.png");
                    content.AddComponentParameter(46, "Alt", "");
                    content.CloseComponent();
                    content.CloseElement();
                    content.OpenElement(47, "div");
                    content.AddAttribute(48, "class", "b-product-item__stock");
                    content.AddContent(49, "库存 ");
                    content.AddContent(50, DecimalExtend.Retain4Fix(item.GetValueOrDefault("warehouseStock").ToDecimal()));
                    content.CloseElement();
                    content.CloseElement();

                    content.OpenElement(51, "div");
                    content.AddAttribute(52, "class", "b-product-item__content");

                    content.OpenElement(53, "div");
                    content.AddAttribute(54, "class", "d-flex align-center");
                    content.OpenElement(55, "div");
                    content.AddAttribute(56, "class", "b-product-item__name");
                    content.AddContent(57, item.GetValueOrDefault("productName"));
                    content.CloseElement();
                    // The read-only quantity and unit are shown only for audited orders; unaudited
                    // orders show the stepper instead.
                    if (Ticket.status == 1)
                    {
                        content.OpenElement(58, "div");
                        content.AddAttribute(59, "class", "b-product-item__count");
                        content.AddContent(60, DecimalExtend.Retain4Fix(item.GetValueOrDefault("quantity").ToDecimal()));
                        content.CloseElement();
                    }
                    content.CloseElement();

                    content.OpenElement(61, "div");
                    content.AddAttribute(62, "class", "d-flex align-center");
                    content.OpenElement(63, "div");
                    content.AddAttribute(64, "class", "b-product-item__barcode");
                    content.AddContent(65, item.GetValueOrDefault("productNo"));
                    content.CloseElement();
                    if (Ticket.status == 1)
                    {
                        content.OpenElement(66, "div");
                        content.AddAttribute(67, "class", "b-product-item__unit-field");
                        content.AddMarkupContent(68, "<label>单位：</label>");
                        content.OpenElement(69, "span");
                        content.AddContent(70, item.GetValueOrDefault("unitName"));
                        content.CloseElement();
                        content.CloseElement();
                    }
                    content.OpenElement(71, "div");
                    content.AddAttribute(72, "class", "b-product-item__spec-field");
                    content.AddMarkupContent(73, "<label>规格：</label>");
                    content.OpenElement(74, "span");
                    content.AddContent(75, item.GetValueOrDefault("specName"));
                    content.CloseElement();
                    content.CloseElement();
                    content.CloseElement();

                    content.OpenElement(76, "div");
                    content.AddAttribute(77, "class", "d-flex align-center mt-auto");
                    // Price and amount are shown only to users allowed to see purchase prices.
                    // Editing via the stepper does not depend on this.
                    if (CanViewPrice(PriceType.PurPrice))
                    {
                        content.OpenElement(78, "div");
                        content.AddAttribute(79, "class", "b-product-item__price-field");
                        content.AddMarkupContent(80, "<label>进价</label>");
                        content.OpenElement(81, "span");
                        content.AddContent(82, DecimalExtend.Retain4Fix(item.GetValueOrDefault("price").ToDecimal()));
                        content.CloseElement();
                        content.CloseElement();
                        content.OpenElement(83, "div");
                        content.AddAttribute(84, "class", "b-product-item__amount-field");
                        content.AddMarkupContent(85, "<label>金额</label>");
                        content.OpenElement(86, "span");
                        content.AddContent(87, DecimalExtend.Retain2Fix(item.GetValueOrDefault("amount").ToDecimal()));
                        content.CloseElement();
                        content.CloseElement();
                    }
                    content.CloseElement();

                    content.OpenElement(88, "div");
                    content.AddAttribute(89, "class", "d-flex align-center");
                    content.AddAttribute(90, "style", "margin-top: 0.5rem;");
                    content.OpenElement(91, "div");
                    content.AddAttribute(92, "class", "b-product-item__qty-field");
                    content.AddMarkupContent(93, "<label>箱数</label>");
                    content.OpenElement(94, "span");
                    content.AddContent(95, DecimalExtend.Retain4Fix(item.GetValueOrDefault("qty").ToDecimal()));
                    content.CloseElement();
                    content.CloseElement();
                    // The stepper appears only for unaudited orders. Min 0 keeps it from going
                    // negative, and a value of 0 removes the line in InputQuantity.
                    if (Ticket.status == 0)
                    {
                        content.OpenComponent<StepperComp>(96);
                        content.AddComponentParameter(97, "Class", "b-product-item__stepper");
                        content.AddComponentParameter(98, "Format", NumberInputFormat.Decimal4);
                        content.AddComponentParameter(99, "Min", (decimal?)0m);
                        content.AddComponentParameter(100, "Value", item.GetValueOrDefault("quantity").ToDecimal());
                        content.AddComponentParameter(101, "OnValueChanged", new Func<decimal, Task>(async val =>
                        {
                            // Passes the row's current price, so a stepper change never alters
                            // price; only the popup can change it.
                            await InputQuantity(item, item.GetValueOrDefault("price").ToDecimal(), val);
                        }));
                        content.CloseComponent();
                        content.OpenElement(102, "div");
                        content.AddAttribute(103, "class", "b-product-item__unit");
                        content.AddContent(104, item.GetValueOrDefault("unitName"));
                        content.CloseElement();
                    }
                    content.CloseElement();

                    content.CloseElement();
                }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "b-od-page__footer");
            builder.AddAttribute(107, "style", "box-shadow: none;");
            // No footer actions until an order with a positive id has loaded.
            if (Ticket.id > 0)
            {
                // Unaudited orders get Delete, Save and Audit. Audited orders with refStatus 1 or
                // 2 get only Stop. All other states get the plain totals bar.
                if (Ticket.status == 0)
                {
                    builder.AddContent(108, SummaryWithButton);
                    builder.OpenElement(109, "div");
                    builder.AddAttribute(110, "class", "m-action-bar b-od-page__action-bar");
                    builder.OpenElement(111, "button");
                    builder.AddAttribute(112, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                    builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Delete));
                    builder.AddContent(114, "删除");
                    builder.CloseElement();
                    builder.OpenElement(115, "button");
                    builder.AddAttribute(116, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                    builder.AddAttribute(117, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                    builder.AddContent(118, "保存");
                    builder.CloseElement();
                    builder.OpenElement(119, "button");
                    builder.AddAttribute(120, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                    builder.AddAttribute(121, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Audit));
                    builder.AddContent(122, "审核");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else if (Ticket.refStatus == 1 || Ticket.refStatus == 2)
                {
                    builder.AddContent(123, SummaryWithButton);
                    builder.OpenElement(124, "div");
                    builder.AddAttribute(125, "class", "m-action-bar b-od-page__action-bar");
                    builder.OpenElement(126, "button");
                    builder.AddAttribute(127, "class", "m-action-bar__btn m-action-bar__btn--cancel");
                    builder.AddAttribute(128, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Stop));
                    builder.AddContent(129, "终止");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    // Totals with no action bar, for orders that can no longer be changed from
                    // this page.
                    builder.AddContent(130, SummaryWithNoButton);
                }
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Returns the "继续选货" button only for unaudited orders, and null otherwise.
        /// </summary>
        private RenderFragment? RightFragment()
        {
            if (Ticket.status == 0)
            {
                return builder =>
                {
                    builder.OpenElement(0, "button");
                    builder.AddAttribute(1, "class", "b-od-page__edit-btn");
                    builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
                    builder.AddContent(3, "继续选货");
                    builder.CloseElement();
                };
            }
            return null;
        }

        /// <summary>
        /// Renders one label/value row of the header card. The extra class is appended after
        /// "b-oi-card__value ", so an empty className leaves only the base class.
        /// </summary>
        private RenderFragment FormItem(string title, string? value, string className = "")
        {
            return builder =>
            {
                builder.OpenElement(0, "li");
                builder.AddAttribute(1, "class", "b-oi-card__item");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "b-oi-card__label");
                builder.AddContent(4, title);
                builder.CloseElement();
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "b-oi-card__value " + className);
                builder.AddContent(7, value);
                builder.CloseElement();
                builder.CloseElement();
            };
        }

        /// <summary>
        /// Totals bar used above the action buttons. It is rebuilt on each render, so the figures
        /// follow every quantity edit.
        /// </summary>
        private RenderFragment SummaryWithButton => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "m-prompt");
            builder.AddMarkupContent(2, "<span class=\"m-prompt__text\">合计数量</span>");
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "class", "m-prompt__count");
            // Sums quantity over every line in SelectedItems, whatever the current filter. Removed
            // lines are not counted.
            builder.AddContent(5, DecimalExtend.Retain4Fix(SelectedItems.Values.Sum(o => o.GetValueOrDefault("quantity").ToDecimal())));
            builder.CloseElement();
            if (CanViewPrice(PriceType.PurPrice))
            {
                builder.AddMarkupContent(6, "<span class=\"m-prompt__text\">，金额</span>");
                builder.OpenElement(7, "span");
                builder.AddAttribute(8, "class", "m-prompt__amount");
                // Amount is worked out again per line as price times quantity through
                // Multiply2Fix, not read from the stored amount field. For example, lines of 2×3.5
                // and 1×10 total 17.
                builder.AddContent(9, SelectedItems.Values.Sum(o => Multiply2Fix(o.GetValueOrDefault("price").ToDecimal(), o.GetValueOrDefault("quantity").ToDecimal())));
                builder.CloseElement();
            }
            builder.CloseElement();
        };

        /// <summary>
        /// Same totals as SummaryWithButton in the total-bar layout, used when no action buttons
        /// are offered.
        /// </summary>
        private RenderFragment SummaryWithNoButton => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "m-total-bar b-od-page__total-bar");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "m-total-bar__total");
            builder.AddMarkupContent(4, "<span class=\"m-total-bar__text\">合计数量</span>");
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", "m-total-bar__count");
            builder.AddContent(7, DecimalExtend.Retain4Fix(SelectedItems.Values.Sum(o => o.GetValueOrDefault("quantity").ToDecimal())));
            builder.CloseElement();
            if (CanViewPrice(PriceType.PurPrice))
            {
                builder.AddMarkupContent(8, "<span class=\"m-total-bar__text\">，金额</span>");
                builder.OpenElement(9, "span");
                builder.AddAttribute(10, "class", "m-total-bar__amount");
                builder.AddContent(11, SelectedItems.Values.Sum(o => Multiply2Fix(o.GetValueOrDefault("price").ToDecimal(), o.GetValueOrDefault("quantity").ToDecimal())));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        };
    }
}
