// Stand-in for the backend that can't be had: the store's mall (微店) takeout and group-buy orders as the POS
// handles them (lists by status, receive, refuse, dispatch, pickup by receipt code, return applies, the store's
// mall status), the push of a new takeout order over MQTT (POST /admin/pos/takeout), and the deposit (寄存)
// orders the POS uploaded: lookup by number, mobile or card, and taking goods back in whole or part.
using System.Globalization;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Pos.Handlers
{
    public static class PosTakeoutDepositHandlers
    {
        #region 订单状态

        private const int 待处理 = 2, 待发货 = 3, 已发货 = 4, 已完成 = 5, 已退单 = 6, 待自提 = 11, 退单申请 = 12;
        private const int 拼团待处理 = 1, 拼团已发货 = 2, 拼团已收货 = 3;
        /// <summary>
        /// 退货申请：0待审核 1门店同意 2门店拒绝 3已入库
        /// </summary>
        private const int 退货待审核 = 0, 退货同意 = 1, 退货拒绝 = 2, 退货已入库 = 3;

        #endregion

        public static void Register(PosBackend backend)
        {
            // Seed orders are placed today.
            var now = Now();
            backend.Data.takeoutOrders.ForEach(o => o.CreateDate ??= now);
            backend.Data.groupbyOrders.ForEach(o => o.CreateDate ??= now);

            backend.Register("mall.store.todo.order.list", call => Page(call, Orders(call).Where(o => (int)o.OrderStatus == 待处理)));
            backend.Register("mall.order.list", OrderList);
            backend.Register("mall.order.return.apply.pos.list", call => Page(call, Orders(call).Where(o => o.ReturnStatus == call.Int("status"))));
            backend.Register("mall.store.todo.grouporder.list", GroupbyOrderList);
            backend.Register("mall.order.receive", Receive);
            backend.Register("mall.order.refuse", Refuse);
            backend.Register("mall.order.delivery", call => Dispatch(call, Order(call, 待发货), 已发货));
            backend.Register("mall.store.grouporder.delivery", call => Dispatch(call, GroupbyOrder(call, 拼团待处理), 拼团已发货));
            backend.Register("mall.store.order.confirm.receipt", ConfirmReceipt);
            backend.Register("mall.store.grouporder.confirm.receipt", ConfirmGroupbyReceipt);
            backend.Register("mall.order.return.apply.confirm", ReturnConfirm);
            backend.Register("mall.order.return.apply.agree", ReturnAgree);
            backend.Register("store.list", StoreList);
            backend.Register("mall.store.setBusiness", SetBusiness);
            backend.Register("deposit.product.list", call => new BasePagerResponseData<DepositOrder> { ListData = Paged(call, Deposits(call).Select(o => o.Order)) });
            backend.Register("deposit.product.detail", call => new BasePagerResponseData<DepositOrderItem> { ListData = Paged(call, Deposits(call).SelectMany(o => DepositItems(o.Order))) });
            backend.Register("upload.business.pick", Pick);
        }

        private static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        private static Dictionary<string, object> Done(string message, string id) => new() { ["status"] = "1", ["message"] = message, ["id"] = id };

        /// <summary>
        /// A page (pageNumber from 1, pageSize rows; every row without a page size).
        /// </summary>
        internal static List<T> Paged<T>(PosCall call, IEnumerable<T> rows)
        {
            var pageSize = call.Int("pageSize");
            return pageSize <= 0 ? rows.ToList() : rows.Skip((Math.Max(call.Int("pageNumber", 1), 1) - 1) * pageSize).Take(pageSize).ToList();
        }

        private static BasePagerResponseData<TakeoutOrder> Page(PosCall call, IEnumerable<PosMallOrder> rows) => new() { ListData = Paged<TakeoutOrder>(call, rows) };

        /// <summary>
        /// Whether a filter the client may leave empty lets <paramref name="value"/> through.
        /// </summary>
        internal static bool Is(string filter, string value) => string.IsNullOrEmpty(filter) || filter == value;

        internal static bool Has(string keyword, params string[] values) => string.IsNullOrEmpty(keyword) || values.Any(o => o != null && o.Contains(keyword));

        /// <summary>
        /// Whether <paramref name="date"/> lies in the startTime..endTime the client sends (a day without a time covers it whole).
        /// </summary>
        internal static bool InRange(PosCall call, string date)
        {
            DateTime.TryParse(date, CultureInfo.InvariantCulture, out var time);
            if (DateTime.TryParse(call.Str("startTime"), CultureInfo.InvariantCulture, out var start) && time < start)
                return false;
            if (DateTime.TryParse(call.Str("endTime"), CultureInfo.InvariantCulture, out var end) && time > (end == end.Date ? end.AddDays(1) : end))
                return false;
            return true;
        }

        #region 微店订单

        /// <summary>
        /// The store's takeout orders the keyword and dates let through, newest first.
        /// </summary>
        private static IEnumerable<PosMallOrder> Orders(PosCall call)
        {
            var keyword = call.Str("keyword");
            return call.Data.takeoutOrders
                .Where(o => o.StoreId == call.StoreId && Has(keyword, o.TradeNo, o.Name, o.Phone, o.MemberMobileNo) && InRange(call, o.CreateDate))
                .OrderByDescending(o => o.CreateDate);
        }

        /// <summary>
        /// 订单列表：按编号（id 或 orderId）、会员、状态（0 为全部）
        /// </summary>
        private static object OrderList(PosCall call)
        {
            var id = call.Str("id") ?? call.Str("orderId");
            var member = call.Str("memberKeyword");
            var status = call.Int("status");
            return Page(call, Orders(call).Where(o => Is(id, o.Id) && Has(member, o.MemberMobileNo, o.MemberName, o.MemberNo) && (status == 0 || (int)o.OrderStatus == status)));
        }

        /// <summary>
        /// The store's order named by the call's id, in the status the action needs.
        /// </summary>
        private static PosMallOrder Order(PosCall call, params int[] statuses)
        {
            var order = call.Data.takeoutOrders.FirstOrDefault(o => o.Id == call.Str("id") && o.StoreId == call.StoreId) ?? throw new PosApiException("订单不存在");
            if (!statuses.Contains((int)order.OrderStatus))
            {
                throw new PosApiException($"订单[{order.TradeNo}]已处理，不能重复操作");
            }
            return order;
        }

        /// <summary>
        /// 接单：自提的订单待自提，其余待发货
        /// </summary>
        private static object Receive(PosCall call)
        {
            var order = Order(call, 待处理);
            order.OrderStatus = (TakeoutOrderStatus)(order.PostWay == PostWay.SelfPickedUp ? 待自提 : 待发货);
            order.PosNo = call.Terminal.posNo;
            return Done("接单成功", order.Id);
        }

        /// <summary>
        /// 拒单：须有原因，订单退款（已退单）
        /// </summary>
        private static object Refuse(PosCall call)
        {
            var order = Order(call, 待处理);
            var cause = call.Str("refuseCause");
            if (string.IsNullOrWhiteSpace(cause))
            {
                throw new PosApiException("请填写拒单原因");
            }
            order.OrderStatus = (TakeoutOrderStatus)已退单;
            order.RefundCause = cause;
            order.PosNo = call.Str("posNo");
            order.WorkerNo = call.Str("workerNo");
            order.FinishDate = Now();
            return Done("拒单成功", order.Id);
        }

        /// <summary>
        /// 派送：快递单号或配送员至少一项
        /// </summary>
        private static object Dispatch(PosCall call, IPosDelivery order, int status)
        {
            var expressNo = call.Str("expressNo");
            var workerId = call.Str("deliverWorkerId");
            if (string.IsNullOrWhiteSpace(expressNo) && string.IsNullOrWhiteSpace(workerId))
            {
                throw new PosApiException("请填写快递单号或选择配送员");
            }
            order.ExpressName = call.Str("expressName");
            order.ExpressNo = expressNo;
            order.DeliverWorkerId = workerId;
            order.DeliverNo = call.Str("deliverNo");
            order.DeliverDate = Now();
            order.SetStatus(status);
            return Done("发货成功", call.Str("id"));
        }

        /// <summary>
        /// Refuses a receipt code other than the order's own.
        /// </summary>
        private static void CheckReceiptCode(PosCall call, string deliveryCode)
        {
            var code = call.Str("receiptCode");
            if (string.IsNullOrWhiteSpace(code) || code != deliveryCode)
            {
                throw new PosApiException("提货码错误");
            }
        }

        /// <summary>
        /// 自提确认提货：提货码对时订单完成
        /// </summary>
        private static object ConfirmReceipt(PosCall call)
        {
            var order = Order(call, 待自提, 已发货);
            CheckReceiptCode(call, order.DeliveryCode);
            order.OrderStatus = (TakeoutOrderStatus)已完成;
            order.FinishDate = Now();
            return Done("提货成功", order.Id);
        }

        /// <summary>
        /// 退货申请门店审核：confirmStatus 1 同意，其他为拒绝（订单回到已完成）
        /// </summary>
        private static object ReturnConfirm(PosCall call)
        {
            var order = Order(call, 退单申请);
            if (order.ReturnStatus != 退货待审核)
            {
                throw new PosApiException("退货申请已审核");
            }
            order.ReturnStatus = call.Int("confirmStatus") == 1 ? 退货同意 : 退货拒绝;
            if (order.ReturnStatus == 退货拒绝)
            {
                order.OrderStatus = (TakeoutOrderStatus)已完成;
            }
            return Done("审核成功", order.Id);
        }

        /// <summary>
        /// 退货申请审核入库：门店同意后入库，订单已退单
        /// </summary>
        private static object ReturnAgree(PosCall call)
        {
            var order = Order(call, 退单申请);
            if (order.ReturnStatus != 退货同意)
            {
                throw new PosApiException("退货申请未经门店同意");
            }
            order.ReturnStatus = 退货已入库;
            order.OrderStatus = (TakeoutOrderStatus)已退单;
            order.PosNo = call.Str("posNo");
            order.WorkerNo = call.Str("workerNo");
            return Done("退货入库成功", order.Id);
        }

        #endregion

        #region 拼团订单

        /// <summary>
        /// 拼团订单：不带状态为待处理的，带状态（-1 为全部）按状态；关键字、会员、编号与日期
        /// </summary>
        private static object GroupbyOrderList(PosCall call)
        {
            var status = call.Str("status") == null ? 拼团待处理 : call.Int("status");
            var keyword = call.Str("keyword");
            var member = call.Str("memberKeyword");
            var id = call.Str("id");
            var rows = call.Data.groupbyOrders
                .Where(o => o.StoreId == call.StoreId && (status == -1 || o.Status == status) && Is(id, o.Id)
                    && Has(keyword, o.TradeNo, o.Name, o.Phone, o.MemberMobileNo) && Has(member, o.MemberMobileNo, o.MemberNo) && InRange(call, o.CreateDate))
                .OrderByDescending(o => o.CreateDate);
            return new BasePagerResponseData<GroupbyOrder> { ListData = Paged<GroupbyOrder>(call, rows) };
        }

        private static PosGroupbyOrder GroupbyOrder(PosCall call, params int[] statuses)
        {
            var order = call.Data.groupbyOrders.FirstOrDefault(o => o.Id == call.Str("id") && o.StoreId == call.StoreId) ?? throw new PosApiException("拼团订单不存在");
            if (!statuses.Contains(order.Status))
            {
                throw new PosApiException($"拼团订单[{order.TradeNo}]已处理，不能重复操作");
            }
            return order;
        }

        /// <summary>
        /// 拼团自提确认提货：提货码对时已收货
        /// </summary>
        private static object ConfirmGroupbyReceipt(PosCall call)
        {
            var order = GroupbyOrder(call, 拼团待处理, 拼团已发货);
            CheckReceiptCode(call, order.DeliveryCode);
            order.Status = 拼团已收货;
            return Done("提货成功", order.Id);
        }

        #endregion

        #region 门店微店状态

        /// <summary>
        /// 门店列表：下载时的 {list, totalCount}，与微店营业状态查询的 ListData（带 storeId 时只有该门店）
        /// </summary>
        private static object StoreList(PosCall call)
        {
            var storeId = call.Str("storeId");
            var rows = call.Data.stores.Where(o => Is(storeId, o.Id)).ToList();
            var page = Paged(call, rows);
            return new { list = page, totalCount = rows.Count, ListData = page };
        }

        /// <summary>
        /// 设置微店营业状态（开通了微店的门店）
        /// </summary>
        private static object SetBusiness(PosCall call)
        {
            var store = call.Data.Store(call.StoreId) ?? throw new PosApiException("门店不存在");
            if (store.MallStoreFlag != 1)
            {
                throw new PosApiException("本门店未开通微店");
            }
            store.MallBusinessFlag = call.Int("mallBusinessFlag") == 1 ? 1 : 0;
            return store;
        }

        #endregion

        #region 寄存单

        /// <summary>
        /// The uploaded deposit orders the filters let through (any store of the tenant: goods may be taken back elsewhere), newest first.
        /// </summary>
        private static IEnumerable<(PosUpload Upload, DepositOrder Order)> Deposits(PosCall call)
        {
            foreach (var upload in call.Data.DepositOrders.Values.OrderByDescending(o => o.Time))
            {
                var order = upload.Body.ToObject<DepositOrder>();
                order.Id = upload.ServerId;
                if (Is(call.Str("DepositNo"), order.OrderNo) && Is(call.Str("TradeNo"), order.TradeNo) && Is(call.Str("Mobile"), order.Mobile)
                    && Is(call.Str("CardNo"), order.CardNo) && Is(call.Str("CardfaceNo"), order.CardfaceNo))
                {
                    yield return (upload, order);
                }
            }
        }

        /// <summary>
        /// A deposit order's lines: deposited, taken back so far, and what is left as the quantity to take.
        /// </summary>
        internal static IEnumerable<DepositOrderItem> DepositItems(DepositOrder order)
        {
            foreach (var item in order.Items ?? [])
            {
                item.DepositNo = order.OrderNo;
                item.DepositQuantity = item.DepositQuantity > 0 ? item.DepositQuantity : item.Quantity;
                item.Quantity = item.DepositQuantity - item.ReceiveQuantity;
                yield return item;
            }
        }

        /// <summary>
        /// 寄存单领取：按寄存单号（OrderNo）与规格取回，不超过该规格各行的剩余数量（依次从还有剩余的行取）；全部校验后才记下
        /// </summary>
        private static object Pick(PosCall call)
        {
            var orderNo = call.Str("OrderNo");
            var upload = call.Data.DepositOrders.Values.FirstOrDefault(o => o.Body.Value<string>("OrderNo") == orderNo) ?? throw new PosApiException("寄存单不存在");
            var lines = (upload.Body["Items"] as JArray ?? []).OfType<JObject>().ToList();
            var picks = (call.Body().GetValue("Items", StringComparison.OrdinalIgnoreCase) as JArray ?? []).ToObject<List<DepositOrderItem>>();
            if (picks.Count == 0)
            {
                throw new PosApiException("请选择取货商品");
            }
            var taken = new List<(JObject Line, decimal Quantity)>();
            decimal Left(JObject line) => (line.Value<decimal>("DepositQuantity") > 0 ? line.Value<decimal>("DepositQuantity") : line.Value<decimal>("Quantity"))
                - line.Value<decimal>("ReceiveQuantity") - taken.Where(o => o.Line == line).Sum(o => o.Quantity);
            foreach (var pick in picks)
            {
                var specLines = lines.Where(o => o.Value<string>("SpecId") == pick.SpecId).ToList();
                if (specLines.Count == 0)
                {
                    throw new PosApiException($"寄存单没有商品[{pick.ProductName}]");
                }
                var left = specLines.Sum(Left);
                if (pick.Quantity <= 0 || pick.Quantity > left)
                {
                    throw new PosApiException($"商品[{pick.ProductName}]取货数量超过剩余数量{left:0.##}");
                }
                var rest = pick.Quantity;
                foreach (var line in specLines)
                {
                    var quantity = Math.Min(rest, Left(line));
                    if (quantity > 0)
                    {
                        taken.Add((line, quantity));
                        rest -= quantity;
                    }
                }
            }
            foreach (var (line, quantity) in taken)
            {
                line["ReceiveQuantity"] = line.Value<decimal>("ReceiveQuantity") + quantity;
            }
            var pickNo = string.IsNullOrEmpty(call.Str("PickNo")) ? call.Data.NewId() : call.Str("PickNo");
            call.Data.DepositPicks.Add(new PosUpload { ServerId = pickNo, ClientId = orderNo, StoreId = call.Terminal.storeId, PosNo = call.Terminal.posNo, Time = DateTime.Now, Body = call.Body() });
            return new Dictionary<string, object> { ["status"] = "1", ["msg"] = "取货成功", ["pickNo"] = pickNo };
        }

        #endregion

        #region 新订单推送

        /// <summary>
        /// POST /admin/pos/takeout[?copy=订单编号]: a customer places a new takeout order (a copy of a seed order, the first
        /// by default, with a new number and receipt code, placed now), and the server publishes it to the store's POS
        /// terminals (notify/ls/{tenant}/{store}) as MqttJob reads it.
        /// </summary>
        public static void MapAdmin(IEndpointRouteBuilder app, PosBackend backend)
        {
            app.MapPost("/admin/pos/takeout", async (HttpContext http) =>
            {
                var data = backend.Data;
                PosMallOrder order;
                lock (backend.SyncRoot)
                {
                    var copy = http.Request.Query["copy"].ToString();
                    var template = data.takeoutOrders.FirstOrDefault(o => string.IsNullOrEmpty(copy) || o.Id == copy);
                    if (template == null)
                    {
                        return Results.NotFound();
                    }
                    order = JsonConvert.DeserializeObject<PosMallOrder>(JsonConvert.SerializeObject(template));
                    order.Id = data.NewId();
                    order.TradeNo = $"WD{DateTime.Now:yyyyMMddHHmmss}{order.Id}";
                    order.DeliveryCode = Random.Shared.Next(100000, 1000000).ToString();
                    order.OrderStatus = (TakeoutOrderStatus)待处理;
                    order.CreateDate = order.SaleDate = order.PayDate = Now();
                    order.FinishDate = order.RefundCause = order.ExpressName = order.ExpressNo = order.DeliverWorkerId = order.DeliverNo = order.DeliverDate = null;
                    order.ReturnStatus = null;
                    // The pays get their ids where the POS keeps them (a copy must not reuse the seed's).
                    order.Pays?.ForEach(o => o.Id = null);
                    data.takeoutOrders.Add(order);
                }
                var store = data.Store(order.StoreId);
                var message = new MqttData
                {
                    Type = nameof(MqttNotifyTypeEnum.微店订单),
                    SubType = "1",
                    SendDate = Now(),
                    Data = JsonConvert.SerializeObject(new[] { new Dictionary<string, string> { ["id"] = order.Id, ["status"] = ((int)order.OrderStatus).ToString() } }),
                };
                var broker = app.ServiceProvider.GetService<PosMqttBroker>();
                if (broker != null && store != null)
                {
                    var topic = $"notify/ls/{data.tenant.id}/{store.Code}";
                    var mqtt = new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(JsonConvert.SerializeObject(message)).Build();
                    await broker.Server.InjectApplicationMessage(new InjectedMqttApplicationMessage(mqtt) { SenderClientId = "server" });
                }
                return Results.Json(new { order.Id, order.TradeNo, order.DeliveryCode, pushed = broker != null });
            });
        }

        #endregion
    }
}

namespace StandIn.Server.Pos
{
    /// <summary>
    /// What a dispatch records on an order.
    /// </summary>
    public interface IPosDelivery
    {
        string ExpressName { get; set; }
        string ExpressNo { get; set; }
        string DeliverWorkerId { get; set; }
        string DeliverNo { get; set; }
        string DeliverDate { get; set; }
        void SetStatus(int status);
    }

    /// <summary>
    /// A takeout order as the server keeps it: the client's TakeoutOrder plus its dispatch and its return apply.
    /// </summary>
    public class PosMallOrder : TakeoutOrder, IPosDelivery
    {
        public string ExpressName { get; set; }
        public string ExpressNo { get; set; }
        public string DeliverWorkerId { get; set; }
        public string DeliverNo { get; set; }
        public string DeliverDate { get; set; }
        /// <summary>
        /// 退货申请状态（无申请为空）
        /// </summary>
        public int? ReturnStatus { get; set; }
        public void SetStatus(int status) => OrderStatus = (TakeoutOrderStatus)status;
    }

    /// <summary>
    /// A group-buy order as the server keeps it: the client's GroupbyOrder plus its store and dispatch.
    /// </summary>
    public class PosGroupbyOrder : GroupbyOrder, IPosDelivery
    {
        public string StoreId { get; set; }
        public string ExpressName { get; set; }
        public string ExpressNo { get; set; }
        public string DeliverWorkerId { get; set; }
        public string DeliverNo { get; set; }
        public string DeliverDate { get; set; }
        public void SetStatus(int status) => Status = status;
    }
}
