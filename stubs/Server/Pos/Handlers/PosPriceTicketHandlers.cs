// Stand-in for the backend that can't be had: the tickets the POS prints price labels from: price-label tickets
// (product.price.label.list, product.price.label.get, product.price.label.update counts a print), price-adjust
// tickets (product.adjustPrice.list, product.adjustPrice.detail) and purchase receipts (purchase.receive.list,
// purchase.receive.detail), each of the calling store, on the seed's tickets. Detail rows name a product spec; the
// product's name, spec, barcode and prices are read from the products when answering.
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Pos.Handlers
{
    public static class PosPriceTicketHandlers
    {
        public static void Register(PosBackend backend)
        {
            backend.Register("product.price.label.list", PriceLabelList);
            backend.Register("product.price.label.get", call => Details(call, Find(call.Data.priceLabelTickets, call, o => o.Id.ToString() == call.Str("id")).Items));
            backend.Register("product.price.label.update", PriceLabelPrinted);
            backend.Register("product.adjustPrice.list", AdjustPriceList);
            backend.Register("product.adjustPrice.detail", call => Details(call, Find(call.Data.adjustPriceTickets, call, o => o.Id == call.Str("ticketId")).Items));
            backend.Register("purchase.receive.list", PurchaseReceiveList);
            backend.Register("purchase.receive.detail", call => Details(call, Find(call.Data.purchaseReceipts, call, o => o.Id == call.Str("id")).Items));
        }

        /// <summary>
        /// 价签单列表：status 0 未打印、1 已打印（其他全列），keyword 按单号，startTime~endTime 按制单日期，新的在前
        /// </summary>
        private static object PriceLabelList(PosCall call)
        {
            var keyword = call.Str("keyword");
            var rows = Tickets(call.Data.priceLabelTickets, call, o => o.CreateDate, "startTime", "endTime")
                .Where(o => Status(call, o.Status) && (string.IsNullOrEmpty(keyword) || o.No.Contains(keyword)));
            return Answer<ProductPriceLabelTicketResponse>(call, rows);
        }

        /// <summary>
        /// 打印后回写：本门店列出的价签单打印次数加一并标为已打印
        /// </summary>
        private static object PriceLabelPrinted(PosCall call)
        {
            var ids = (call.Body().GetValue("tickets", StringComparison.OrdinalIgnoreCase) as JArray)?.Select(o => o.ToString()).ToList() ?? [];
            var tickets = call.Data.priceLabelTickets.Where(o => o.StoreId == call.StoreId && ids.Contains(o.Id.ToString())).ToList();
            if (tickets.Count == 0)
            {
                throw new PosApiException("价签单不存在");
            }
            foreach (var ticket in tickets)
            {
                ticket.PrintNum++;
                ticket.Status = 1;
            }
            return tickets.Count.ToString();
        }

        /// <summary>
        /// 调价单列表：ticketNo、setMan 包含，status 0 未审核、1 已审核（其他全列），beginDate~endDate 按调价日期
        /// </summary>
        private static object AdjustPriceList(PosCall call)
        {
            var ticketNo = call.Str("ticketNo");
            var setMan = call.Str("setMan");
            var rows = Tickets(call.Data.adjustPriceTickets, call, o => o.SetDate, "beginDate", "endDate")
                .Where(o => Status(call, o.Status) && (string.IsNullOrEmpty(ticketNo) || o.TicketNo.Contains(ticketNo)) && (string.IsNullOrEmpty(setMan) || (o.SetMan ?? "").Contains(setMan)));
            return Answer<AdjustPriceTicketResponse>(call, rows);
        }

        /// <summary>
        /// 进货单列表：no、operatorby 包含，status 0 未审核、1 已审核（其他全列），startTime~endTime 按收货日期
        /// </summary>
        private static object PurchaseReceiveList(PosCall call)
        {
            var no = call.Str("no");
            var operatorby = call.Str("operatorby");
            var rows = Tickets(call.Data.purchaseReceipts, call, o => o.ReceiveDate, "startTime", "endTime")
                .Where(o => Status(call, o.Status) && (string.IsNullOrEmpty(no) || o.No.Contains(no)) && (string.IsNullOrEmpty(operatorby) || (o.Operatorby ?? "").Contains(operatorby)));
            return Answer<PurchaseReceiptTicketResponse>(call, rows);
        }

        /// <summary>
        /// 本门店的单据，日期（取前10位比较）在请求的起止日期内（缺省的一端不限），按日期新的在前
        /// </summary>
        private static IEnumerable<T> Tickets<T>(List<T> tickets, PosCall call, Func<T, string> date, string begin, string end) where T : IStoreTicket
        {
            var from = call.Str(begin);
            var to = call.Str(end);
            string Day(string value) => string.IsNullOrEmpty(value) ? value : value[..Math.Min(10, value.Length)];
            return tickets
                .Where(o => o.StoreId == call.StoreId
                    && (string.IsNullOrEmpty(from) || string.CompareOrdinal(Day(date(o)), Day(from)) >= 0)
                    && (string.IsNullOrEmpty(to) || string.CompareOrdinal(Day(date(o)), Day(to)) <= 0))
                .OrderByDescending(date);
        }

        private static bool Status(PosCall call, int status) => call.Int("status", -1) is not (0 or 1) || call.Int("status") == status;

        /// <summary>
        /// The page asked for, each row as the client's response class (without the server's store and details).
        /// </summary>
        private static BasePagerResponseData<TResponse> Answer<TResponse>(PosCall call, IEnumerable<object> rows) => new()
        {
            ListData = PosDownloadHandlers.Page(call, rows.Select(o => JObject.FromObject(o).ToObject<TResponse>()).ToList()),
        };

        private static T Find<T>(List<T> tickets, PosCall call, Func<T, bool> match) where T : IStoreTicket
        {
            return tickets.FirstOrDefault(o => o.StoreId == call.StoreId && match(o)) ?? throw new PosApiException("单据不存在");
        }

        /// <summary>
        /// A page of a ticket's detail rows, each filled from the product spec it names.
        /// </summary>
        private static BasePagerResponseData<T> Details<T>(PosCall call, List<T> items) where T : class
        {
            foreach (var item in items)
            {
                var row = (dynamic)item;
                string specId = row.SpecId;
                var spec = call.Data.productSpecs.FirstOrDefault(o => o.Id == specId) ?? throw new PosApiException($"商品规格不存在：{specId}");
                var product = call.Data.products.First(o => o.Id == spec.ProductId);
                row.ProductId = product.Id;
                row.ProductName = product.Name;
                row.SpecName = spec.Specification;
                row.BarCode = string.IsNullOrEmpty(spec.SpecCode) ? product.BarCode : spec.SpecCode;
                Prices(item, spec);
            }
            return new BasePagerResponseData<T> { ListData = PosDownloadHandlers.Page(call, items) };
        }

        /// <summary>
        /// The prices a detail row shows from its spec: a price label's sale price, an adjustment's prices before it.
        /// </summary>
        private static void Prices(object item, ProductSpec spec)
        {
            switch (item)
            {
                case ProductPriceLabelTicketDetailResponse label:
                    label.SalePrice = spec.SalePrice;
                    break;
                case AdjustPriceTicketDetailResponse adjust:
                    adjust.OldSalePrice = spec.SalePrice;
                    adjust.OldVipPrice = spec.VipPrice;
                    break;
            }
        }
    }

    /// <summary>
    /// A ticket of one store.
    /// </summary>
    public interface IStoreTicket
    {
        string StoreId { get; }
    }

    /// <summary>
    /// 价签单（服务端）：客户端的价签单加门店与明细
    /// </summary>
    public class PosPriceLabelTicket : ProductPriceLabelTicketResponse, IStoreTicket
    {
        public string StoreId { get; set; }
        public List<ProductPriceLabelTicketDetailResponse> Items { get; set; } = [];
    }

    /// <summary>
    /// 调价单（服务端）
    /// </summary>
    public class PosAdjustPriceTicket : AdjustPriceTicketResponse, IStoreTicket
    {
        public string StoreId { get; set; }
        public List<AdjustPriceTicketDetailResponse> Items { get; set; } = [];
    }

    /// <summary>
    /// 进货单（服务端）
    /// </summary>
    public class PosPurchaseReceipt : PurchaseReceiptTicketResponse, IStoreTicket
    {
        public string StoreId { get; set; }
        public List<PurchaseReceiptTicketDetailResponse> Items { get; set; } = [];
    }
}
