/*
 * A field selector and its overlay page for choosing a wholesale order as a key/value dictionary,
 * limited to one customer and warehouse. The field resolves a stored id to an order through the
 * reference-list service, and shows the "no" value and stores the "id" value. When the user
 * changes the selection, the field opens the overlay, passing its customer, warehouse, required
 * flag and item template. The overlay pages through the same service with a request object it
 * keeps and changes for each search or page step.
 */
using BarcodeScanning;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using static System.Decimal;
using static System.Convert;
using FirstOrDefaultExtend = DALLALIN.RENRIRA.SELVITIA.Common.FirstOrDefaultExtend;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell
{

    public class FieldSelectWholesaleOrderComp : FieldSelectComp<Dictionary<string, object>, long>
    {
        [Inject]
        private WholesaleOrderService WholesaleOrderService { get; set; }

        [Parameter]
        public long CustomerId { get; set; }

        [Parameter]
        public long WarehouseId { get; set; }

        /// <summary>
        /// Wires the base class's data, text, value and change hooks to this class's methods. The
        /// list item template is shared with the overlay through ShowQueryPage.
        /// </summary>
        public FieldSelectWholesaleOrderComp()
        {
            OnGetData = GetTicket;
            OnGetText = GetText;
            OnGetValue = GetValue;
            OnChangeItem = ShowQueryPage;
            ListItemTemplate = RenderHelper.GetListItemFragment<SelectWholesaleOrderItemComp, Dictionary<string, object>>();
        }

        /// <summary>
        /// An id of zero or below returns null without calling the service. A positive id queries
        /// by ticketId and takes the first row, or null when the result or its list is null or
        /// empty.
        /// </summary>
        private async Task<Dictionary<string, object>?> GetTicket(long id)
        {
            Dictionary<string, object>? ticket = null;
            if (id > 0)
            {

                await Invoke(async () =>
                {
                    var data = await WholesaleOrderService.WholesaleOrderListReference(new WholesaleOrderRefQueryRequest()
                    {
                        ticketId = id,
                    });
                    ticket = data?.list?.FirstOrDefault();
                });
            }
            return ticket;
        }
        /// <summary>
        /// Both accessors dereference item without a null check, so they rely on the base calling
        /// them only with a real item.
        /// </summary>
        private string GetText(Dictionary<string, object>? item)
        {
            return item!.GetValueOrDefault("no").ToStr();
        }
        private long GetValue(Dictionary<string, object>? item)
        {
            return item!.GetValueOrDefault("id").ToLong();
        }

        /// <summary>
        /// The dictionary keys must match the overlay's parameter names, such as CustomerId and
        /// WarehouseId, for the values to reach it.
        /// </summary>
        private async Task<Dictionary<string, object>?> ShowQueryPage(Dictionary<string, object>? item)
        {
            return await OverlayCompService.ShowPageAsync<SelectWholesaleOrderOverlayPage, Dictionary<string, object>>(new()
            {
                ["SelectedItem"] = item!,
                ["CustomerId"] = CustomerId,
                ["WarehouseId"] = WarehouseId,
                ["Required"] = Required,
                ["ItemTemplate"] = ListItemTemplate!,
            }, false);
        }
    }

    public class SelectWholesaleOrderOverlayPage : SelectForPagingOverlayPage<Dictionary<string, object>>
    {
        [Inject]
        private WholesaleOrderService WholesaleOrderService { get; set; }

        [Parameter]
        public long CustomerId { get; set; }

        [Parameter]
        public long WarehouseId { get; set; }

        /// <summary>
        /// One request instance lives for the page's lifetime, so keyword, filters and page number
        /// carry over between search and paging calls.
        /// </summary>
        private WholesaleOrderRefQueryRequest RequestData { get; set; } = new();

        public SelectWholesaleOrderOverlayPage()
        {
            Title = "选择批发订单";
            IsEquals = OnIsEquals;
            Placeholder = "批发订单";
            OnQueryData = OnSearch;
            OnListPaging = OnPaging;
            ListClass = "b-select-order-list";
            ListItemClass = "b-order-item b-order-item--select";
        }
        /// <summary>
        /// The window runs from midnight 365 days before today to 23:59:59 today, which is
        /// tomorrow's midnight minus one second. Customer and warehouse come from the parameters,
        /// which are set before initialisation.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            RequestData.startTime = DateTime.Today.AddDays(-365).Date;
            RequestData.endTime = DateTime.Today.Date.AddDays(1).AddSeconds(-1);
            RequestData.customerId = CustomerId;
            RequestData.warehouseId = WarehouseId;
            return base.OnInitializedAsync();
        }
        /// <summary>
        /// Orders are compared by their "id" values through object.Equals, so boxed ids of the same
        /// type and value match, and two missing ids also count as equal.
        /// </summary>
        private bool OnIsEquals(Dictionary<string, object>? x, Dictionary<string, object>? y)
        {
            return Equals(x?.GetValueOrDefault("id"), y?.GetValueOrDefault("id"));
        }
        /// <summary>
        /// step is added to the current page, so page 2 with a step of 1 requests page 3. The
        /// keyword and filters stay as they were.
        /// </summary>
        private async Task<PageData<Dictionary<string, object>>?> OnPaging(int step)
        {
            RequestData.pageNumber += step;
            return await WholesaleOrderService.WholesaleOrderListReference(RequestData);
        }

        /// <summary>
        /// A new keyword always restarts at page 1, so paging after a search does not carry an old
        /// page number.
        /// </summary>
        private async Task<PageData<Dictionary<string, object>>?> OnSearch(string keyword)
        {
            RequestData.keyword = keyword;
            RequestData.pageNumber = 1;
            return await WholesaleOrderService.WholesaleOrderListReference(RequestData);
        }

        /// <summary>
        /// Renders only the Content fragment, with sequence number 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Content);
        }
    }
}
